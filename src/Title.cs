/*
 * Loads scenes by build index and keeps an integer score, rewriting the TextMesh text after each
 * change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    public TextMesh scoretext;
    public int score;
    public void SceneSwitch(int newscene)
    {
        SceneManager.LoadScene(newscene);
    }
    public void ModifiedScore(int deltascore)
    {
        score += deltascore;
        scoretext.text = "" + score;
    }
}
