/*
 * Moves a unit in a straight line to a target on the z=0 plane and turns it to face the direction
 * of travel. It drives the run flag on the feet and hands animators and fires attack animations by
 * weapon type. SetPosition starts a move, and FixedUpdate advances it until the target is reached.
 */
using UnityEngine;

public enum TypeWPAnim { SingleSwordR, SingleSwordL, DualSword, Skear }

public class MovementUnit : MonoBehaviour
{
    private Vector3 targetPosition;
    private bool isMoving = false;

    public Animator animatorFeet;
    public Animator animatorHnds;
    /// <summary>
    /// Selection highlight, switched on and off by UnitOnControlled.
    /// </summary>
    public SpriteRenderer Choose;


    public void UnitOnControlled(bool active)
    {
        Choose.enabled =active;
    }


    public void SetPosition(Vector3 newTarget)
    {
        targetPosition = newTarget;
        targetPosition.z = 0;  
        isMoving = true;

        UpdateFacing(targetPosition);
    }
    
    private void UpdateFacing(Vector3 destination)
    {
        // Facing left is a 180-degree turn about Y. An equal x keeps the current rotation.
        if (transform.position.x - destination.x > 0)
            transform.rotation = Quaternion.Euler(0, 180, 0);
        else if (transform.position.x - destination.x < 0)
            transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            Movement();
        }
    }

    void Movement()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the speed is 1 world unit per
        // second. MoveTowards lands exactly on the target on the last step, which lets the
        // equality check below end the move.
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, 1 * Time.deltaTime);

        if (transform.position == targetPosition)
        {
            isMoving = false;
            animatorFeet.SetBool("run", false);
            animatorHnds.SetBool("run", false);
        }
        else
        {
            animatorFeet.SetBool("run", true);
            animatorHnds.SetBool("run", true);
        }

        UpdateFacing(targetPosition);
    }


    public void AttackAnim(TypeWPAnim type)
    {
        switch (type)
        {
            case TypeWPAnim.SingleSwordR:
                animatorHnds.SetTrigger("TSSR");
                break;
            case TypeWPAnim.SingleSwordL:
                animatorHnds.SetTrigger("TSSL");
                break;
            case TypeWPAnim.DualSword:
                animatorHnds.SetTrigger("TDS");
                break;
            case TypeWPAnim.Skear:
                animatorHnds.SetBool("S", true);
                break;
            default:
                animatorHnds.SetBool("H", true);
                break;
        }
    }
}
