/*
 * Types intro pages one character at a time once the start button is used, then loads "Level 1" on
 * space. The coroutine sets textDone at the start of each page, and a space, enter or escape press
 * in Update clears it, which ends that page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameStarter : MonoBehaviour
{
    public TextMeshPro          text;
    public string[]             textString;
    public float                delayChar;
    private bool                textDone;
    private bool                canStart;

    public GameObject           hints;
    void Start()
    {
        textDone = false;
        canStart = false;
    }

    void Update()
    {
        if (canStart && Input.GetKeyDown("space"))
        {
            SceneManager.LoadScene("Level 1");
        }

        if (textDone && (Input.GetKeyDown("space") || Input.GetKeyDown("enter") || Input.GetKeyDown("escape")))
        {
            textDone = false;
        }
    }
    
    public void StartText(GameObject button)
    {
        button.SetActive(false);
        hints.SetActive(true);
        StartCoroutine(_ShowText());

    }

    IEnumerator _ShowText()
    {
        for (int i = 0; i < textString.Length; i++)
        {
            text.text = "";
            textDone = true;

            string str = textString[i];
            for (int j = 0; j < str.Length; j++)
            {
                text.text += str[j];

                // A press mid-page clears textDone, so the loop stops and the WaitUntil below
                // passes at once, skipping to the next page.
                if (textDone)
                {
                    yield return new WaitForSeconds(delayChar);
                }
                else
                {
                    break;
                }
            }
            yield return new WaitUntil(() => { return !textDone; });
        }
        // Set only after the last page is closed, so a separate space press is needed to load the
        // level.
        canStart = true;
    }
}
