/*
 * Moves an element's local position, either instantly or eased over time, calling onStart before
 * an eased move and onComplete after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Moveable : MonoBehaviour
{
    private IEnumerator SmoothMoveCoroutine(Vector3 endPos, float seconds, UnityAction onStart, UnityAction onComplete)
    {
        onStart?.Invoke();
        float t = 0f;
        Vector3 startpos = transform.localPosition;
        // On the last step t passes 1 and Lerp clamps, so the element ends exactly on endPos; at
        // 60 fps a 1.2 second move takes about 72 frames.
        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            transform.localPosition = Vector3.Lerp(startpos, endPos, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, t)));

            yield return null;
        }

        onComplete?.Invoke();
    }

    public void MoveInstantly(Vector3 endPos)
    {
        transform.localPosition = endPos;
    }

    public void ScaleInstantly(Vector3 scale)
    {
        transform.localScale = scale;
    }

    public void SmoothMovement(Vector3 endpos, float seconds, UnityAction onStart, UnityAction onComplete)
    {
        // With zero or negative seconds nothing moves and neither callback runs.
        if (seconds > 0)
        {
            StartCoroutine(SmoothMoveCoroutine(endpos, seconds, onStart, onComplete));
        }
    }
}
