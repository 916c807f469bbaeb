/*
 * Darkens every light in the array by setting its intensity to zero.
 */
using UnityEngine;

public class LightController : MonoBehaviour {

    public Light[] lights;

    public void DuckLights() {
        for (int i = 0; i < lights.Length; i++) {
            lights[i].intensity = 0;
        }
    }
}
