/*
 * Fades the alpha of the tk2d sprite, sliced sprite or text mesh on this object from alphaValue1
 * to alphaValue2 over animationTime seconds, using an iTween value tween. iTween calls
 * OnTweenUpdate on each step with the current alpha and calls OnTweenComplete at the end. With
 * isPingPong set, the completion handler swaps the endpoints and starts the reverse tween, so the
 * fade keeps going back and forth.
 */
using UnityEngine;

public class AnimateAlpha : MonoBehaviour
{
    public float alphaValue1;
    public float alphaValue2;
    public float animationTime;
    public bool isPingPong;

    private void Start()
    {
        StartAnimate(alphaValue1, alphaValue2);
    }

    private void StartAnimate(float alphaFrom, float alphaTo)
    {
        // The onupdate and oncomplete entries are method names that iTween calls on this
        // gameObject, so renaming those methods silently breaks the callbacks.
        iTween.ValueTo(gameObject, iTween.Hash("from", alphaFrom, "to", alphaTo, "time", animationTime, "easetype", "linear", "onupdate", "OnTweenUpdate", "oncomplete", "OnTweenComplete"));
    }

    private void OnTweenUpdate(float newValue)
    {
        // Only the first matching component, checked in this order, gets the new alpha, and its
        // RGB stays as it was.
        if (GetComponent<tk2dSprite>())
        {
            tk2dSprite currentSprite = gameObject.GetComponent<tk2dSprite>();
            currentSprite.color = new Color(currentSprite.color.r, currentSprite.color.g, currentSprite.color.b, newValue);
        }
        else if (GetComponent<tk2dSlicedSprite>())
        {
            tk2dSlicedSprite currentSprite = gameObject.GetComponent<tk2dSlicedSprite>();
            currentSprite.color = new Color(currentSprite.color.r, currentSprite.color.g, currentSprite.color.b, newValue);
        }
        else if (GetComponent<tk2dTextMesh>())
        {
            tk2dTextMesh currentText = gameObject.GetComponent<tk2dTextMesh>();
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, newValue);
            // The text mesh has to be committed before the new color shows.
            currentText.Commit();
        }
    }

    private void OnTweenComplete()
    {
        if (isPingPong)
        {
            // The swap is stored in the fields, so alphaValue1 always holds the starting alpha of
            // the leg about to run.
            float tempAlpha = alphaValue1;
            alphaValue1 = alphaValue2;
            alphaValue2 = tempAlpha;
            StartAnimate(alphaValue1, alphaValue2);
        }
    }
}
