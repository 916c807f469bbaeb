/*
 * Fades a UI graphic up to opaque and back down to hide a secondary camera being switched on or
 * off. SwapIn and SwapOut fade up, then a coroutine waits the same time, toggles the camera and
 * fades back down; JustFadeOut and JustFadeIn only fade. Passing -1, or nothing, uses the
 * serialized fadeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossfadeController : MonoBehaviour {
    [SerializeField]
    private Graphic FadeGraphic;
    [SerializeField]
    private GameObject SecondaryCamera;
    [SerializeField]
    private float fadeTime = 0.5f;
    /// <summary>
    /// Shared with the coroutines, which read it for the fade down; a later call before the wait
    /// ends changes that fade's length but not the wait already started.
    /// </summary>
    private float currentFade;
    
    public void SwapIn(float newTime = -1){
        if(newTime != -1){
            currentFade = newTime;
        }else{
            currentFade = fadeTime;
        }
        FadeGraphic.CrossFadeAlpha(1.0f,currentFade,true);
        StartCoroutine(SwapInDone());
    }
    IEnumerator SwapInDone(){
        yield return new WaitForSeconds(currentFade);
        SecondaryCamera.SetActive(true);
        FadeGraphic.CrossFadeAlpha(0.0f,currentFade,true);
    }
    public void JustFadeOut(float newTime = -1){
        if(newTime != -1){
            currentFade = newTime;
        }else{
            currentFade = fadeTime;
        }
        FadeGraphic.CrossFadeAlpha(1.0f,currentFade,true);
    }
    public void JustFadeIn(float newTime = -1){
        if(newTime != -1){
            currentFade = newTime;
        }else{
            currentFade = fadeTime;
        }
        FadeGraphic.CrossFadeAlpha(0.0f,currentFade,true);
    }
    public void SwapOut(float newTime = -1){
        if(newTime != -1){
            currentFade = newTime;
        }else{
            currentFade = fadeTime;
        }
        FadeGraphic.CrossFadeAlpha(1.0f,currentFade,true);
        StartCoroutine(SwapOutDone());
    }
    IEnumerator SwapOutDone(){
        yield return new WaitForSeconds(currentFade);
        SecondaryCamera.SetActive(false);
        FadeGraphic.CrossFadeAlpha(0.0f,currentFade,true);
    }
}
