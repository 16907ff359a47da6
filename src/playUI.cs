using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Buttons of the level's result panels. Both go back to the main menu through the Loading scene.
/// </summary>
public class playUI : MonoBehaviour
{
    // Read and cleared by LevelSelection.Awake, which then opens on the level list.
    public static bool IsNextLevel;

    public void OnNextLevel()
    {
        IsNextLevel = true;
        SceneManager.LoadScene("Loading");
    }
    public void OnHome()
    {
        SceneManager.LoadScene("Loading");
    }
}
