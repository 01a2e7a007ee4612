/*
 * Animates one ring that shrinks from maxRadius to drumRadius over animDuration, drawn by a shader
 * on a renderer whose material uniforms are set here. InitializeValues must run first and supply a
 * renderer on first use, since state changes and updates write to it. Each UpdateAnimation call
 * sets the radius from elapsed time, spins the ring once it reaches the drum, and counts
 * secondsLeft down over the duration plus tapTolerance. Setting state swaps in the matching look.
 */
using UnityEngine;
using Utils;

public class Ring
{
    public enum State
    {
        NORMAL,
        ACCEPTED,
        REJECTED
    }

    [System.Serializable]
    public class VisualStatus
    {
        public Color color = Color.black;

        public float width = 0.05f;

        public float stripCount = 9f;
    }

    [System.Serializable]
    public class RingInfo
    {
        public VisualStatus normal;
        public VisualStatus accepted;
        public VisualStatus rejected;

        public float tapTolerance = 0.25f;
        public float maxRadius = 10f;
        public float drumRadius = 1f;
        public float animDuration = 1.25f;
    }

    Ring.State currentState;
    public State state
    {
        set
        {
            // Setting the same state again skips the material writes.
            if (currentState == value)
                return;

            currentState = value;
            UpdateVisualStatus();
        }
        get
        {
            return currentState;
        }
    }

    public float secondsLeft {get;private set;}

    public Renderer renderer {get;private set;}

    RingInfo info;
    VisualStatus currentStatus;

    float startTime;
    float duration;
    float extendedDuration;
    int rotationOffsetMultiplier;

    public void InitializeValues(float currentTime, RingInfo info, float amplitude, Renderer newRenderer = null)
    {
        this.info = info;

        startTime = currentTime;

        duration = info.animDuration;
        // The ring stays alive for tapTolerance after reaching the drum, so 1.25 + 0.25 gives 1.5
        // seconds.
        extendedDuration = duration + info.tapTolerance;

        secondsLeft = extendedDuration;

        // A random spin direction, +1 or -1, used for both the start offset and the end rotation.
        rotationOffsetMultiplier = (Random.value > 0.5f ? 1 : -1);

        if (newRenderer != null)
            renderer = newRenderer;

        // Called explicitly because the setter skips it when a reused ring is already NORMAL.
        state = State.NORMAL;
        UpdateVisualStatus();

        InitializeUniforms(amplitude);
    }

    public void UpdateAnimation(float currentTime)
    {
        float currentAnimDuration = currentTime - startTime;

        float timePhase = Easing.Ease(Easing.EaseType.Lerp, 0, 1f, currentAnimDuration / duration);

        // With maxRadius 10, drumRadius 1 and timePhase 0.5, the radius is 10 - 4.5 = 5.5.
        float currentRadius = info.maxRadius - Mathf.Lerp(0f, info.maxRadius - info.drumRadius, timePhase);

        SetRadius(currentRadius);

        if (currentAnimDuration > duration)
            RotateAtEnd();

        // This goes negative once the tolerance window has passed.
        secondsLeft = extendedDuration - currentAnimDuration;
    }

    public void Show()
    {
        renderer.enabled = true;
    }

    public void Hide()
    {
        renderer.enabled = false;
    }

    void UpdateVisualStatus()
    {
        if (state == State.ACCEPTED)
            currentStatus = info.accepted;
        else if (state == State.REJECTED)
            currentStatus = info.rejected;
        else currentStatus = info.normal;

        renderer.material.SetFloat("_Width", currentStatus.width);   
        renderer.material.SetFloat("_StripCount", currentStatus.stripCount);
        renderer.material.SetColor("_Color", currentStatus.color);
    }

    void InitializeUniforms(float amplitude)
    {
        renderer.sortingLayerName = "Drum";
        renderer.sortingOrder = 2;

        renderer.material.SetFloat("_Radius", info.maxRadius);
        renderer.material.SetFloat("_RotationOffset", startTime * rotationOffsetMultiplier);
        renderer.material.SetFloat("_WaveAmplitude", amplitude);
    }

    void SetRadius(float currentRadius)
    {
       renderer.material.SetFloat("_Radius", currentRadius);
       // The object is scaled with the radius as well as the shader uniform.
       renderer.transform.localScale = Vector3.one * currentRadius;
    }

    void RotateAtEnd()
    {
        renderer.material.SetFloat("_RotationOffset",  renderer.material.GetFloat("_RotationOffset") + rotationOffsetMultiplier * Time.deltaTime);
    }
}
