using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class UIManagerMenu : MonoBehaviour
{
    public static UIManagerMenu instance;

    [SerializeField] Animator _startAnim;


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
        // Every Enter press starts a new fade and scene load, including presses made while a fade
        // is already running.
        if (Input.GetKeyDown(KeyCode.Return))
        {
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
