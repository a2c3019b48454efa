using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class UIManagerMenu : MonoBehaviour
{
    public static UIManagerMenu instance;

    [SerializeField] Animator _startAnim;
    private bool _startingGame;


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
        // Only the first Enter press starts the fade and scene load; presses made while the fade
        // is running are ignored.
        if (Input.GetKeyDown(KeyCode.Return) && !_startingGame)
        {
            _startingGame = true;
            Debug.Log("press enter");
            StartGame();
        }
    }


    public void StartGame()
    {
        StartCoroutine(StartGameIE());
    
    
    }

    /// <summary>
    /// Waits for the fade to play before switching scenes.
    /// </summary>
    private IEnumerator StartGameIE()
    {
        _startAnim.SetTrigger("StartFade");
        yield return new WaitForSeconds(2.6f);
        SceneManager.LoadScene("Lore_Start");
    }
}
