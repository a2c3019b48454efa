/*
 * Steps through the opening story panels with Enter and loads the game scene. StartDialogs must
 * run first to show the first panel and unlock Enter; until then, presses are ignored. Each press
 * hides every panel and shows the next one chosen by a counter, ending with an animator trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManagerLore : MonoBehaviour
{
    public static UIManagerLore instance;
    [SerializeField] Animator _startAnim;
    [SerializeField] private GameObject _lore1;
    [SerializeField] private GameObject _lore2;
    [SerializeField] private GameObject _lore3;
    [SerializeField] private GameObject _lore4;

    bool _canNextDialog = false;
    /// <summary>
    /// Starts at 1 because StartDialogs has already shown lore 1, so the first press shows lore 2.
    /// </summary>
    int _currentText = 1;


    [SerializeField] AudioSource _CarCrashSound;
    [SerializeField] AudioSource _CarLoopSound;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (_canNextDialog)
            {
                // Every panel is hidden before the switch, so only the one picked by the counter
                // stays visible.
                _lore1.SetActive(false);
                _lore2.SetActive(false);
                _lore3.SetActive(false);
                _lore4.SetActive(false);
                _lore4.SetActive(false);
                _lore4.SetActive(false);

                // After lore 4 the next press fires MonsterAppears. Any further press only hides
                // the panels.
                switch (_currentText)
                {
                    case 0:
                        _lore1.SetActive(true);
                        break;
                    case 1:
                        _lore2.SetActive(true);
                        break;
                    case 2:
                        _lore3.SetActive(true);
                        break;
                    case 3:
                        _lore4.SetActive(true);
                        break;
                    case 4:
                        _startAnim.SetTrigger("MonsterAppears");
                        break;
                }

                _currentText++;
            }
        }
    }

    public void LoadGameScene()
    {
        SceneManager.LoadScene("Game Test");
    }

    public void StartDialogs()
    {
        _canNextDialog = true;
        _lore1.SetActive(true);
    }

    public void StartCarCrashSound()
    {
        // Cuts the looping car sound and plays the crash sound in its place.
        _CarLoopSound.Stop();
        _CarCrashSound.Play();
    }




}
