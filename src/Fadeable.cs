using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// A way of fading any element that needs to disappear/appear in a fluid way

[RequireComponent(typeof(CanvasGroup))]
public class Fadeable : MonoBehaviour
{
    /// <summary>
    /// Length of a full fade in seconds when starting from fully shown or hidden; a partial fade
    /// takes the same time over a shorter alpha span.
    /// </summary>
    [SerializeField]
    private float fadeTime = 0.5f;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Guards that make a second Hide or Show call a no-op while the same direction is still
    /// running.
    /// </summary>
    private bool fadingIn;
    private bool fadingOut;
    // The show and the hide that Fade started last, so each can stop the other
    private IEnumerator showing;
    private IEnumerator hiding;

    /// <summary>
    /// Exact float comparison; true only once a fade has finished and snapped alpha to exactly 1 or
    /// 0.
    /// </summary>
    public bool IsShown { get => canvasGroup.alpha == 1; }
    public bool IsHidden { get => canvasGroup.alpha == 0; }

    /// <summary>
    /// canvasGroup is only assigned here, so Fade, Hide and Show must not be called before Start;
    /// the Instantly methods fetch it themselves.
    /// </summary>
    private void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Toggles visibility: any alpha above zero, including mid-fade, counts as visible and starts a
    /// hide.
    /// </summary>
    public void Fade(UnityAction onStart, UnityAction onComplete)
    {
        // If the object is visible
        if (canvasGroup.alpha != 0)
        {
            // Hide it gradually
            StartCoroutine(hiding = Hide(onStart, onComplete));
            return;
        }
        // Else
        // Show it gradually
        StartCoroutine(showing = Show(onStart, onComplete));
    }
    /// <summary>
    /// onStart runs even when a hide is already in progress and the rest of the body is skipped, so
    /// it may fire more than once per fade.
    /// </summary>
    public IEnumerator Hide(UnityAction onStart, UnityAction onComplete)
    {
        // We set the canvas to not be interactable
        canvasGroup.interactable = false;
        onStart?.Invoke();
        if (!fadingOut)
        {
            fadingOut = true;
            fadingIn = false;

            // We stop the Show Coroutine to avoid overlapping
            StopCoroutine(showing);

            // Fading starts from the current alpha, so interrupting a show mid-way hides from that
            // partial value.
            float startAlpha = canvasGroup.alpha;
            float progress = 0;
            float rate = 1 / fadeTime;

            // Progress advances by deltaTime / fadeTime, so with fadeTime 0.5 and 60 fps it gains
            // about 0.033 per frame and ends after about 30 frames.
            while (progress < 1)
            {
                if (canvasGroup != null)
                    canvasGroup.alpha = Mathf.Lerp(startAlpha, 0, progress);

                progress += rate * Time.deltaTime;
                yield return null;
            }

            // Snaps to exactly 0 because the loop can exit with progress just past 1 and alpha not
            // yet at 0, which IsHidden relies on.
            canvasGroup.alpha = 0;
            // Raycasts are only blocked again at the end of a show, so a hidden panel lets clicks
            // pass through to what lies behind.
            canvasGroup.blocksRaycasts = false;

            fadingOut = false;

            // We call the finish function
            onComplete?.Invoke();
        }
    }
    /// <summary>
    /// onStart runs even when a show is already in progress and the rest of the body is skipped.
    /// </summary>
    public IEnumerator Show(UnityAction onStart, UnityAction onComplete)
    {
        // We set the canvas to be interactable
        canvasGroup.interactable = true;
        onStart?.Invoke();
        if (!fadingIn)
        {
            fadingOut = false;
            fadingIn = true;

            // We stop the Hide Coroutine to avoid overlapping
            StopCoroutine(hiding);

            float startAlpha = canvasGroup.alpha;
            float progress = 0;
            float rate = 1 / fadeTime;

            while (progress < 1)
            {                
                canvasGroup.alpha = Mathf.Lerp(startAlpha, 1, progress);

                progress += rate * Time.deltaTime;
                yield return null;
            }

            // Snaps to exactly 1 so IsShown turns true.
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;

            fadingIn = false;

            // We call the finish function
            onComplete?.Invoke();
        }
    }
    /// <summary>
    /// Immediate toggle with the same visible test as Fade; it also fetches the CanvasGroup, so it
    /// works before Start.
    /// </summary>
    public void FadeInstantly()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup.alpha != 0)
        {
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;

            fadingOut = false;

            canvasGroup.interactable = false;
        }
        else
        {
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;

            fadingIn = false;

            canvasGroup.interactable = true;
        }

    }
    /// <summary>
    /// Does nothing unless alpha is exactly 0, so a half-faded group keeps its alpha.
    /// </summary>
    public void ShowInstantly()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup.alpha == 0)
        {
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;

            fadingIn = false;

            canvasGroup.interactable = true;
        }

    }
    /// <summary>
    /// Hides from any nonzero alpha, including mid-fade.
    /// </summary>
    public void HideInstantly()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup.alpha != 0)
        {
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;

            fadingOut = false;

            canvasGroup.interactable = false;
        }
    }
}
