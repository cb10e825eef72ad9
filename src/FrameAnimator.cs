/*
 * Plays sprite-frame animations by swapping a SpriteRenderer's sprite from a coroutine, with one
 * clip per StateAnim. Awake indexes the inspector list by state and Start plays the initial state.
 * Update watches _currentState, so SetState takes effect on the next frame, when the coroutine is
 * restarted for the new clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum StateAnim { Idle, Run }

[System.Serializable]
public class FrameAnima
{
    public StateAnim stateAnim;
    public Sprite[] sprites;
    public int FPS;
}

public class FrameAnimator : MonoBehaviour
{
    [SerializeField] private List<FrameAnima> _animas;
    
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private StateAnim _currentState;
    
    /// <summary>
    /// Built in Awake. When a state is listed twice only the first entry is kept, and null entries
    /// are skipped.
    /// </summary>
    private Dictionary<StateAnim, FrameAnima> _animationDict;
    private Coroutine _currentAnimationCoroutine;
    private StateAnim _previousState;
    
    public SpriteRenderer SpriteRender => _spriteRenderer;
    
    public List<FrameAnima> Animas => _animas;

    private void Awake()
    {
        InitializeAnimations();
        if (_spriteRenderer == null)
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }

    private void Start()
    {
        _previousState = _currentState;
        PlayAnimation(_currentState);
    }

    private void Update()
    {
        if (_currentState != _previousState)
        {
            PlayAnimation(_currentState);
            _previousState = _currentState;
        }
    }

    private void InitializeAnimations()
    {
        _animationDict = new Dictionary<StateAnim, FrameAnima>(_animas.Count);
        foreach (var animation in _animas)
        {
            if (animation != null && !_animationDict.ContainsKey(animation.stateAnim))
            {
                _animationDict.Add(animation.stateAnim, animation);
            }
        }
    }

    public void PlayAnimation(StateAnim state)
    {
        // An unknown state only logs a warning. The clip already playing keeps running and
        // _currentState is left unchanged.
        if (!_animationDict.TryGetValue(state, out FrameAnima animation))
        {
            Debug.LogWarning($"Animation state {state} not found!");
            return;
        }

        // Only one clip coroutine may run, otherwise two loops would fight over the same sprite.
        if (_currentAnimationCoroutine != null)
        {
            StopCoroutine(_currentAnimationCoroutine);
        }

        _currentState = state;
        _currentAnimationCoroutine = StartCoroutine(AnimateCoroutine(animation));
    }

    private IEnumerator AnimateCoroutine(FrameAnima animation)
    {
        if (animation.sprites == null || animation.sprites.Length == 0)
            yield break;
            
        Sprite[] sprites = animation.sprites;
        int spriteCount = sprites.Length;
        // For example, FPS 8 gives 0.125 seconds per frame, and with 4 sprites the index runs 0,
        // 1, 2, 3 and then wraps to 0 through the modulo.
        float frameDelay = 1f / animation.FPS;
        int currentFrame = 0;
        
        // Кэшируем WaitForSeconds чтобы избежать сборки мусора
        WaitForSeconds wait = new WaitForSeconds(frameDelay);

        // Loops until PlayAnimation stops it or the GameObject is deactivated.
        while (true)
        {
            _spriteRenderer.sprite = sprites[currentFrame];
            currentFrame = (currentFrame + 1) % spriteCount;

            yield return wait;
        }
    }

    public void SetState(StateAnim newState)
    {
        _currentState = newState;
    }
}
