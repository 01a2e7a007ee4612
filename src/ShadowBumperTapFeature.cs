/*
 * Plays the Animator's "bump" trigger on each tap, whether correct or incorrect.
 */
using UnityEngine;

public class ShadowBumperTapFeature : TapFeatureBehaviour
{
    private Animator animator;
    
    private void Start() {
        // Cached once from this GameObject; both tap handlers use it.
        this.animator = this.GetComponent<Animator>();
    }
    
    protected override void OnCorrectTap() {
        this.animator.SetTrigger("bump");
    }
    
    protected override void OnIncorrectTap() {
        this.animator.SetTrigger("bump");
    }
}
