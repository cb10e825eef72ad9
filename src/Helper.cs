/*
 * Shares the selected unit and the chosen hand number between the info window and the shop through
 * static fields.
 */
using UnityEngine;

public class Helper : MonoBehaviour
{
    public static unit unitCho0sen;
    public static int HndChoosen;

    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
