/*
 * Keeps the litter level as a percentage. Each Litter counts percentagePerLitter out of 100, and
 * the CurrentLitter setter updates the fill bar and text on every change. Start counts litter
 * already in the scene. If AddLitter reaches 100, the lose screen shows and this scene reloads
 * after 3 s. CleanLitter destroys the piece, and at 0 it shows the win screen and loads nextLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class LitterHandler : MonoBehaviour
{
    public int                  percentagePerLitter = 5;
    float                       maxLitter = 100;
    float                       CurrentLitter
    {
        get { return currentLitter; }
        set { fill.fillAmount = value / maxLitter;
              percentage.text = value.ToString() + "%";
              currentLitter = value; }
    }
    float                       currentLitter;

    List<Litter>                litters = new List<Litter>();
    public Image                fill;
    public TextMeshProUGUI      percentage;
    public Canvas               loseScreen;
    public Canvas               winScreen;
    
    public string               nextLevel;

    void Start()
    {
        Litter[] res = FindObjectsOfType<Litter>();
        CurrentLitter = 0;

        Debug.Log(res.Length);
        foreach (Litter litter in res)
        {
            litters.Add(litter);
            // With 5 pre-placed pieces at 5 each this gives 25%, a fill of 0.25; Start checks
            // neither win nor lose.
            CurrentLitter += percentagePerLitter;
        }
    }

    public void AddLitter(Litter litter)
    {
        litters.Add(litter);
        CurrentLitter += percentagePerLitter;

        // Checked after adding, so the piece that brings the level to 100 or more triggers the
        // loss.
        if (CurrentLitter >= maxLitter) Lose();
    }

    public void CleanLitter(Litter litter)
    {
        litters.Remove(litter);
        CurrentLitter -= percentagePerLitter;
        Destroy(litter.gameObject);

        if (CurrentLitter <= 0) Win();
    }

    void Win()
    {
        winScreen.enabled = true;

        StartCoroutine(_Win());
    }

    IEnumerator _Win()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(nextLevel);
    }
    IEnumerator _Lose()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void Lose()
    {
        loseScreen.enabled = true;

        StartCoroutine(_Lose());
    }
}
