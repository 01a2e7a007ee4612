/*
 * On each correct tap, emits a burst of particles tinted with the current ring hue, with the burst
 * size set by the feature factor.
 */
using UnityEngine;
using Utils;

[RequireComponent(typeof(ParticleSystem))]
public class RingLikeParticlesTapFeatureBehaviour : TresholdedTapFeatureBehaviour {
    [Header("emited particles = emmision * factor")]
    public int emmision = 500;

    private ParticleSystem particleSystem;

    private void Start() {
        particleSystem = GetComponent<ParticleSystem>();

        var renderer = GetComponent<Renderer>();
        renderer.sortingLayerName = "Drum";
        renderer.sortingOrder = 1;
    }

    protected override void OnCorrectTap() {
        UpdateColor();

        // Count scales with the factor; factor 0.3 with the default 500 emits 150.
        particleSystem.Emit(Mathf.RoundToInt(currentFactor * emmision));
    }

    private void UpdateColor() {
        // A random RGB color supplies saturation and value; only the hue is replaced.
        HSVColor color = HSVColor.FromColor(new Color(Random.value, Random.value, Random.value));
        color.hue = GlobalHue.currentRingHue;

        particleSystem.startColor = color.ToColor();
    }
}
