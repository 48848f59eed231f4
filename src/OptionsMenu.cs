/*
 * Shows the options screen: a back-arrow button at the top-left corner and an Options panel at
 * screen centre with Leaderboard, Objectives and Credits entries. Start is a coroutine that builds
 * the back button, waits for the end of the frame, and then builds the panel, so Update checks
 * only the back button until the panel exists. Each frame, Update reads ButtonBehavior states and
 * either opens the leaderboard or passes a new state to StateManager and destroys this component.
 * OnDestroy then removes the button and panel that Start instantiated.
 */
using UnityEngine;
using System.Collections;

public class OptionsMenu : MonoBehaviour
{

    public GameObject menubutton;
    public Sprite menusprite;
    public ButtonBehavior menubehavior;
    public StateManager statemanager;
    public GameObject optionsparent;
    public GameObject leaderbutton;
    public TextMesh leaderboardmesh;
    public GameObject objectivesbutton;
    public TextMesh objectivesmesh;
    public GameObject creditsbutton;
    public TextMesh creditsmesh;
    // Use this for initialization
    IEnumerator Start()
    {
        statemanager = gameObject.GetComponent<StateManager>();
        //Load backarrow Sprite
        menusprite = (Sprite)Resources.Load("Buttons/BackArrow", typeof(Sprite));
        //Load menu button from state manager and instantiate
        menubutton = StateManager.buttonGO;
        // Viewport (0,1) is the top-left corner of the screen, and a z of 1 puts the button one
        // unit in front of the camera.
        menubutton = (GameObject)Instantiate(menubutton, Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 1)), Quaternion.identity);

        //Change button icon to backarrow
        (menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = menusprite;

        //Scale and Position the Button
        statemanager.Scale(menubutton, -1, 0.07f * Camera.main.orthographicSize);
        // This is set before Start's yield, so it is already valid when Update first runs.
        menubehavior = menubutton.GetComponent("ButtonBehavior") as ButtonBehavior;

        //Raise the button above all other objects
        (menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 4;
        yield return new WaitForEndOfFrame();
        (menubutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size *= 1.05f;


        //Instantiate the Options Menu Parent in the center of the Screen
        optionsparent = (GameObject)Resources.Load("Options");
        // The loaded prefab is replaced by its instance, and the lookups below expect it to have
        // children named Leaderboard, Objectives and Credits.
        optionsparent = (GameObject)Instantiate(optionsparent, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .5f, 1)), Quaternion.identity);

        leaderbutton = optionsparent.transform.Find("Leaderboard").gameObject;
        leaderboardmesh = leaderbutton.GetComponent("TextMesh") as TextMesh;
        leaderboardmesh.renderer.sortingLayerName = "UI";
        leaderboardmesh.renderer.sortingOrder = 2;
        leaderboardmesh.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        objectivesbutton = optionsparent.transform.Find("Objectives").gameObject;
        objectivesmesh = objectivesbutton.GetComponent("TextMesh") as TextMesh;
        objectivesmesh.renderer.sortingLayerName = "UI";
        objectivesmesh.renderer.sortingOrder = 2;
        objectivesmesh.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        creditsbutton = optionsparent.transform.Find("Credits").gameObject;
        creditsmesh = creditsbutton.GetComponent("TextMesh") as TextMesh;
        creditsmesh.renderer.sortingLayerName = "UI";
        creditsmesh.renderer.sortingOrder = 2;
        creditsmesh.transform.localScale = new Vector3(0.1f, 0.1f, 1);

    }

    // Update is called once per frame
    void Update()
    {
        int state = menubehavior.getButtonState();
        if (state == ButtonBehavior.BUTTON_PUSHED)
        {
            statemanager.SetState(StateManager.MAIN_MENU);
            Destroy(this);
        }
        // creditsbutton is the last field Start assigns, after the yield, so a null value means
        // the panel entries are not ready to read.
        if (creditsbutton == null)
            return;
        ButtonBehavior button = leaderbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        if (button.getButtonState() == ButtonBehavior.BUTTON_PUSHED)
            GCManager.showLeaderBoard();
        button = objectivesbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        if (button.getButtonState() == ButtonBehavior.BUTTON_PUSHED)
        {
            statemanager.SetState(StateManager.STAT_SCREEN);
            Destroy(this);
        }
        button = creditsbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        if (button.getButtonState() == ButtonBehavior.BUTTON_PUSHED)
        {
            statemanager.SetState(StateManager.INFO_SCREEN);
            Destroy(this);
        }

    }
    void OnDestroy()
    {
        // Every exit path destroys this component and so runs this cleanup, which removes both
        // objects that Start instantiated.
        Destroy(menubutton);
        Destroy(optionsparent);
    }
}
