/*
 * Makes a Unity UI button tint the target graphic and every Graphic beneath it, not just the
 * single target. DoStateTransition picks the ColorBlock colour for the new selection state and
 * scales it by colorMultiplier. While the object is active in the hierarchy it cross-fades each
 * graphic through ColorTween, and any transition mode other than ColorTint throws. The graphics
 * list is gathered on first use and then reused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A call of ui button, whose graphics are distributed in multi-objects
/// </summary>
public class MultiImageButton : Button
{
    private Graphic[] m_graphics;
    protected Graphic[] Graphics
    {
        get
        {
            // Gathered once and cached, so graphics added under targetGraphic later are not
            // tinted, and inactive children at first access are left out by
            // GetComponentsInChildren's default.
            if (m_graphics == null)
            {
                m_graphics = targetGraphic.transform.GetComponentsInChildren<Graphic>();
            }

            return m_graphics;
        }
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color targetColor;
        switch (state)
        {
            case SelectionState.Normal:
                targetColor = colors.normalColor;
                break;
            case SelectionState.Highlighted:
                targetColor = colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                targetColor = colors.pressedColor;
                break;
            case SelectionState.Disabled:
                targetColor = colors.disabledColor;
                break;
            default:
                targetColor = Color.black;
                break;
        }

        if (gameObject.activeInHierarchy)
        {
            switch (transition)
            {
                case Transition.ColorTint:
                    ColorTween(targetColor * colors.colorMultiplier, instant);
                    break;
                default:
                    // Sprite swap, animation and None all throw here whenever the object is
                    // active.
                    throw new NotSupportedException();
            }
        }
    }

    private void ColorTween(Color targetColor, bool instant)
    {
        // Returning early keeps Graphics from being read while targetGraphic is null.
        if (targetGraphic == null)
        {
            return;
        }

        var graphics = Graphics;
        foreach (var graphic in graphics)
        {
            // Time scale is ignored and alpha is tinted too, and an instant transition uses a zero
            // duration.
            graphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
        }
    }
}
