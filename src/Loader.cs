/*
 * Fills a progress bar and percentage label while the "Main" scene loads in the background.
 * Activation is held back until progress reaches 0.9, the point where Unity's async load waits for
 * permission to activate. The first yield lets the zeroed bar draw before loading begins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections;

public class Loader : MonoBehaviour
{
    public RectTransform bar;
    public TextMeshProUGUI label;

    // Use this for initialization
    private void Start()
    {
        label.text = "%0";
        bar.localScale = new Vector3(0f, 1f, 1f);
        StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene()
    {
        yield return null;
        AsyncOperation operation = SceneManager.LoadSceneAsync("Main");
        operation.allowSceneActivation = false;
        while (!operation.isDone)
        {
            label.text = (operation.progress * 100f).ToString() + "%";
            bar.localScale = new Vector3(operation.progress, 1f, 1f);
            if (operation.progress >= 0.9f)
            {
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
