/*
 * Runs the game scene's HUD and story flow as a singleton reached through instance. The player
 * pushes HP, stamina and relight counts into its sliders and triggers its animator for light death
 * and the end game. Update turns Enter presses into steps of the child cutscene and of the
 * end-game lore, each tracked by its own counter. The child cutscene ends by handing control back
 * to the player and enabling the boss hands.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManagerGame : MonoBehaviour
{
    public static UIManagerGame instance;

    [SerializeField] private GameObject _GamePanel;
    [SerializeField] private GameObject _deadPanel;

    [SerializeField] private Slider _playerHp;
    [SerializeField] private Slider _playerStamina;
    [SerializeField] private Slider _playerAlcohol;

    [SerializeField] private Player _player;

    [SerializeField] private AudioSource _deadLightEfxAS;

    [SerializeField] Animator _anim;

    private void Start()
    {

        // The HP slider maximum must be set before RefreshHpUI writes values into it.
        SetHpSliderValue();
        // Hides every panel, then shows only the game panel.
        ClosePanels();

        _GamePanel.SetActive(true);
    }

    private void Awake()
    {
        // The first manager wins; any later duplicate destroys its whole game object.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void ClosePanels()
    {
        _GamePanel.SetActive(false);
        _deadPanel.SetActive(false);
    }

    public void SetHpSliderValue()
    {
        _playerHp.maxValue = _player.hp.max;
    }

    public void RefreshHpUI()
    {
        _playerHp.value = _player.hp.value;
    }

    public void DeadUI()
    {
        _deadPanel.SetActive(true);
    }

    public void RefreshTimesToIngnite(int amountTimes)
    {
        // The slider shows how many relights are left. Example: the first relight moves it from 4
        // to 3.
        _playerAlcohol.value = amountTimes;
    }

    public void RefreshStaminaUI(float amount)
    {
        _playerStamina.value = amount;
    }


    public void LightDeadUI()
    {
        _anim.SetTrigger("LightDead");
    }

    public void StartDeadLightEfx()
    {
        _deadLightEfxAS.Play();
    }

    public void RestartCurrentScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Codes for dialog sceens 
    [SerializeField] GameObject _sonLore1;

    public bool _insideSonCutScene;
    int _currentSonLoreText = 0;

    private void Update()
    {
        // The two dialog flags are checked independently, so if both were set, one Enter press
        // would advance both flows.
        if (_insideSonCutScene == true)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                InsideSonCutScene();
            }
        }

        if (_insideEndLore)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                InsideEndGameScene();
            }
        }
    }

    public void InsideSonCutScene()
    {
        _sonLore1.SetActive(false);
        // Only the first Enter press does anything beyond hiding the dialog: at counter 0 it ends
        // the cutscene, which also clears _insideSonCutScene.
        switch (_currentSonLoreText)
        {
            case 0:
                StartFadeSonCutScene();
                break;
        }
        _currentSonLoreText++;
    }

    public void EnterSonCutScene()
    {
        _sonLore1.SetActive(true);
        _insideSonCutScene = true;

    }

    [SerializeField] private GameObject _bossHands;
    [SerializeField] private GameObject _child;

    [SerializeField] private HandsBoss _hands;

    public void StartFadeSonCutScene()
    {

        EndSonCutScene();
    }

    public void EndSonCutScene()
    {
        _insideSonCutScene = false;
        // Swaps the child out for the boss hands before the player resumes with the child.
        _child.SetActive(false);
        _bossHands.SetActive(true);
        _player.EndPlayerCutScene();
    }



    //END GAME



    public void StartEndGame()
    {
        // Stops the hands, then starts the animator's end-game sequence.
        _hands.StopMove();
        _anim.SetTrigger("EndGame");
    }
    [SerializeField] private GameObject _EndLore1;
    [SerializeField] private GameObject _EndLore11;
    [SerializeField] private GameObject _EndLore2;
    [SerializeField] private GameObject _EndLore3;
    public bool _insideEndLore = false;
    int _currentEndGameLoreText = 0;

    public void IsInsideEndGameLore()
    {
        // Turns on Enter handling for the end lore in Update.
        _insideEndLore = true;
    }

    public void ShowEndLore11()
    {
        _EndLore11.SetActive(true);
    }

    public void InsideEndGameScene()
    {
        // Hides every end-lore panel before showing the next one.
        _EndLore1.SetActive(false);
        _EndLore11.SetActive(false);
        _EndLore2.SetActive(false);
        _EndLore3.SetActive(false);

        // Presses map to: counter 0 shows lore 2, 1 shows lore 3, 2 loads the Menu scene. Later
        // presses only hide panels.
        switch (_currentEndGameLoreText)
        {
            case 0:
                _EndLore2.SetActive(true);
                break;
            case 1:
                _EndLore3.SetActive(true);
                break;
            case 2:
                SceneManager.LoadScene("Menu");
                break;
        }
        _currentEndGameLoreText++;
    }
}
