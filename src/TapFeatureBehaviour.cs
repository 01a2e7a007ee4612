/*
 * Base for feature behaviours that react to taps: the public tap methods forward to overridable
 * hooks only while the inherited active flag is set.
 */
using UnityEngine;

public abstract class TapFeatureBehaviour : FeatureBehaviour
{
    public void AnyTap()
    {
        if (active)
            OnAnyTap();
    }

    public void CorrectTap()
    {
        if (active)
            OnCorrectTap();
    }

    public void IncorrectTap()
    {
        if (active)
            OnIncorrectTap();
    }

    protected virtual void OnAnyTap() { }

    protected virtual void OnCorrectTap() { }

    protected virtual void OnIncorrectTap() { }
}
