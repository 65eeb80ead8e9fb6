using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    private static MenuManager instance;

    [SerializeField]
    private Fadeable pressKeyText, mainButtons, secundaryButtons, mainMenuPanel, difficultyPanel, savesPanel;
    [SerializeField]
    private GameObject logo;
    [SerializeField]
    private Vector3 targetLogoPos;
    [SerializeField]
    private string musicName;

    [Header("Diffculty Panel")]
    public GameObject difficultyToolip;
    [SerializeField]
    private Animator bgAnimator;
    [SerializeField]
    private ParticleSystem firePSRight, firePSLeft;
    [SerializeField]
    private Button[] difficultyButtons;
    [SerializeField]
    private GlitchEffect[] glitchables;

    [Header("Glitch Settings")]
    [SerializeField]
    private float duration = 1.5f, intensity;
    [SerializeField]
    private Vector2 maxOffset = new Vector2(20f, 20f);
    [SerializeField]
    private GameObject screenCover;

    /// <summary>
    /// History of opened panels; the top is the one currently shown. mainMenuPanel is the base and
    /// is pushed in Start.
    /// </summary>
    private Stack<Fadeable> panels = new Stack<Fadeable>();

    public static MenuManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MenuManager>();
            }
            return instance;
        }
    }

        
    void Start()
    {
        SFXManager.MyInstance.PlayMusic(musicName);
        // Skips the intro animation when the menu has already been reached once, such as when
        // returning from another scene.
        if(GameManager.MyInstance.menuStarted)
            SkipStart();

        panels.Push(mainMenuPanel);
    }

    // Update is called once per frame
    void Update()
    {
        HidePressKeyText();
    }


    /// <summary>
    /// Runs once a difficulty is chosen: stops the scenery and music, locks every difficulty
    /// button, then glitches the panels before the intro.
    /// </summary>
    public void FreezeEnviroment()
    {
        // We pause the fire particle systems
        bgAnimator.enabled = false;
        firePSRight.Pause();
        firePSRight.Stop();
        firePSLeft.Pause();
        firePSLeft.Stop();

        // We stop the music
        SFXManager.MyInstance.StopMusic();
        foreach(Button button in difficultyButtons)
        {
            button.interactable = false;
        }
        
        // For eatch pannel that has to glitch
        for(int i = 0; i < glitchables.Length; i++)
        {
            // Only the first glitchable's completion drives the video and the scene change, so it
            // must last at least as long as the others.
            if(i == 0)
            {
                // We start the glitch
                glitchables[i].StartGlitch(duration, intensity, maxOffset, null, () => {
                    // When the glitch is complete we start the transition video
                    VideoManager.MyInstance.PlayVideo(0, () => {
                        // When the video is complete we change the scene;
                        screenCover.SetActive(true);
                        SceneChanger.MyInstance.ChangeScene("Intro");
                    });
                });
            }
            else
            {
                // We start the glitch
                glitchables[i].StartGlitch(duration, intensity, maxOffset, null, null);
            }
        }
    }

    /// <summary>
    /// Puts the logo in its final state (position, scale 2) and toggles the text and buttons, which
    /// assumes the text starts visible and the buttons hidden.
    /// </summary>
    private void SkipStart()
    {
        logo.GetComponent<Animator>().enabled = false;
        logo.GetComponent<Moveable>().MoveInstantly(targetLogoPos);
        logo.GetComponent<Moveable>().ScaleInstantly(new Vector3(2, 2, 1));
        pressKeyText.FadeInstantly();
        mainButtons.FadeInstantly();
    }

    private void HidePressKeyText()
    {
        // If any key is pressed and the pressKeyText is visible and the main menu hasn't started yet
        if (Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2) && pressKeyText.IsShown && !GameManager.MyInstance.menuStarted)
        {
            // We carefully set the next time this code runs it won't get the IF
            GameManager.MyInstance.menuStarted = true;
            // We first hide the pressKeyText and then we move the logo to its destination
            pressKeyText.Fade(() => MoveLogo(1.2f), null);
        }
    }

    private void MoveLogo(float seconds)
    {
        logo.GetComponent<Moveable>().SmoothMovement(targetLogoPos, seconds, () => 
        {
            SFXManager.MyInstance.PlaySound("glitch");
            // The sound and the shrink start with the movement, and the buttons fade in only after
            // the logo arrives.
            logo.GetComponent<Animator>().SetBool("Shrink",true);           
        }, () => mainButtons.Fade(null, null));
    }

    public void ShowDifficultyPanel()
    {
        // The difficulty panel is pushed only after the saves panel has finished hiding, so a back
        // press during the fade returns from the saves panel instead.
        savesPanel.Fade(null, () => {
            FadeDifficultyPanel();

            panels.Push(difficultyPanel);
        });
    }
    public void ShowSavesPanel()
    {
        // We hide the other buttons
        secundaryButtons.Fade(null, null);

        mainMenuPanel.Fade(null, () => {
            FadeSavesPanel();

            panels.Push(savesPanel);
        });
    }

    // Hide current panel and shows the previous panel
    public void ReturnToPreviousPanel()
    {
        // Needs at least two panels on the stack; with only the main menu left, the Peek after Pop
        // throws.
        panels.Peek().Fade(null, () => {

            // We discard the current panel
            panels.Pop();

            // Fade toggles, so this relies on the previous panel being hidden at this point.
            panels.Peek().Fade(null, null);

            });
    }


    public void FadeEntity(Fadeable entity)
    {
        entity.Fade(null, null);
    }
    public void FadeDifficultyPanel()
    {
        difficultyPanel.Fade(null, null);
    }
    public void FadeSavesPanel()
    {
        savesPanel.Fade(null, null);
    }
}
