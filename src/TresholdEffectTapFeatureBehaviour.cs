/*
 * Plays a sound, updates a combo label and fires the Animator's bump trigger each time the combo
 * reaches the next entry of tresholdsToVisualize, which must be in ascending order.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animator))]
public class TresholdEffectTapFeatureBehaviour : TapFeatureBehaviour
{
    public Text comboText;
    public int[] tresholdsToVisualize;

    AudioSource audioSource;
    Animator animator;
    int lastTresholdIndex = -1;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    protected override void OnCorrectTap()
    {
        // Each threshold fires once, at most one per correct tap, so with 5 and 10 the effect
        // shows at combo 5 and again at 10.
        if (lastTresholdIndex < tresholdsToVisualize.Length-1 && Score.combo >= tresholdsToVisualize[lastTresholdIndex+1])
        {
            ShowEffect();
            lastTresholdIndex++;
        }
    }

    void ShowEffect()
    {
        audioSource.Play();
        comboText.text = "x" + Score.combo;
        animator.SetTrigger("bump");
    }
}
