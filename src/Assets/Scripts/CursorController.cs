using UnityEngine;

public class CursorController : MonoBehaviour
{
    bool locked;
    void Update()
    {
        //Captures cursor if the mouse is clicked
        if (Input.GetMouseButtonDown(0))
        {
            locked = true;
        }
        
        //Uncaptures the cursor if Escape is pressed
        if (Input.GetKeyDown("escape"))
        {
            locked = false;
        }
        
        //Determines if the cursor should be caputred or not
        if(locked)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
        }

    }
}
