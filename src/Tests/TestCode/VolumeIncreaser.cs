/*
 * Counts timer down from 4 seconds by default, then enables this object's AudioSource once; check
 * blocks repeats.
 */
using UnityEngine;


public class VolumeIncreaser : MonoBehaviour
{

    public bool check = false;
    public float timer = 4f;

    private void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0 && check == false)
        {
            GetComponent<AudioSource>().enabled = true;
            check = true;
        }
    }
}
