/*
 * Turns a Button into a toggle whose on/off state is the active flag of a child named Checked.
 * Clicks flip it while the button is interactable, and each set raises onTurn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Checkbox : Button
{
    public delegate void OnTurn(bool value);
    public event OnTurn onTurn;

    GameObject foundTurnedGameObject;

    GameObject turnedGameObject
    {
        get
        {
            // Until the child is found, the lookup repeats on each get; once found, it is cached.
            if (foundTurnedGameObject == null)
            {
                Transform childTransform = transform.Find("Checked");

                if(childTransform!=null)
                    foundTurnedGameObject = childTransform.gameObject;
            }
                

            return foundTurnedGameObject;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        onClick.AddListener(OnClick);
    }

    protected override void OnDestroy()
    {
        onClick.RemoveListener(OnClick);   
    }

    public bool turned
    {
        get
        {
            return turnedGameObject!=null && turnedGameObject.activeSelf;
        }
        set
        {
            // Without a Checked child, the set does nothing and onTurn is not raised.
            if (turnedGameObject!=null)
            {
                turnedGameObject.SetActive(value);

                if (onTurn!=null)
                    onTurn(turned);
            }
        }
    }

    void OnClick()
    {
        if (interactable)
            turned = !turned;
    }
}
