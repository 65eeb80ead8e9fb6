using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class GlitchEffect : MonoBehaviour
{
    /// <summary>
    /// Runs for about `duration` seconds, counted in frames, and rolls for a glitch once per frame.
    /// </summary>
    private IEnumerator GlitchEffectCoroutine(float duration, float intensity, Vector2 maxOffset, UnityAction onStart, UnityAction onComplete)
    {
        // We fire the onStart event the frame after StartGlitch is called
        onStart?.Invoke();

        float durationCount = duration;
        int glitchesCount = 0;
        // The last forward move, which the next glitch takes back
        Vector2 offset = new Vector2();

        while (durationCount > 0)
        {
            // If the system is within a x% chance to effect movement
            if (Random.Range(0, 10000) < 10000 * intensity)
            {
                // Even glitches move forward and odd glitches go backward
                if (glitchesCount % 2 == 0) // 0 2 4...
                {
                    // Instant move
                    offset = new Vector2(Random.Range(0, maxOffset.x), Random.Range(0, maxOffset.y));
                    MoveInstantly(GetPosition() + offset);
                }
                else // 1 3 5...
                {
                    // Instant move back
                    MoveInstantly(GetPosition() - offset);
                }
                // Plays the sound on every glitch, so a high intensity plays it once per frame.
                SFXManager.MyInstance.PlaySound("glitch");
                glitchesCount++;
            }
            durationCount -= Time.deltaTime;
            yield return null;
        }
        // An odd count ends on a forward glitch, which is taken back too
        if (glitchesCount % 2 == 1)
            MoveInstantly(GetPosition() - offset);

        onComplete?.Invoke();
    }
    public void StartGlitch(float duration, float intensity, Vector2 maxOffset, UnityAction onStart, UnityAction onComplete)
    {
        // We start the coroutine with the given params
        StartCoroutine(GlitchEffectCoroutine(duration, intensity, maxOffset, onStart, onComplete));
    }
    public void MoveInstantly(Vector2 endPos)
    {
        transform.localPosition = endPos;
    }
    public Vector2 GetPosition()
    {
        return transform.localPosition;
    }
}
