using UnityEngine;

public class helper : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
