/*
 * Shows a tutorial canvas at the first drum note, once per player: the first Awake records the
 * tutorial as passed, and later ones destroy the object. OnNote pauses gameplay and shows the
 * canvas. Update waits out a short block, then on a key press resumes play, forces a drum tap and
 * deactivates the object, so no later note reopens it.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class OneTimeTutorialBeatFeatureBehaviour : BeatFeatureBehaviour
{
    public override float secondsBeforeNote { get { return 0.005f; } }

    private Canvas canvas;
    private const float BLOCK_DURATION = 0.25f;
    private float startedTime;

    private void Awake()
    {
        canvas = GetComponent<Canvas>();

        if(PlayerSetting.get.tutorialState == (int)TutorialState.PASSED)
            Destroy(gameObject);
        else {
            // Saved at once, so the tutorial counts as seen even if the session ends early.
            PlayerSetting.get.tutorialState = (int)TutorialState.PASSED;
            PlayerPrefs.Save();
        }

        //Starting as disabled.
        canvas.enabled = false;
    }

    public override void OnUpdate(float currentTime) {}

    public override void OnNote(float currentTime)
    {
        if (gameObject.activeSelf) {
            GameplayBehaviour.Get.Pause();
            canvas.enabled = true;
            startedTime = Time.time;
        }
    }

    private void Update()
    {
        // The BLOCK_DURATION wait keeps a press made right at the pause from closing the tutorial.
        if(canvas.enabled && Time.time > startedTime + BLOCK_DURATION && Input.anyKeyDown) {
            GameplayBehaviour.Get.UnPause();

            FindObjectOfType<DrumController>().ForceTap();

            gameObject.SetActive(false);
        }
    }
}
