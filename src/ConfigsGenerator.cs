using UnityEngine;

/// <summary>
/// Both generator steps are empty, so starting this component changes nothing.
/// </summary>
public class ConfigsGenerator : MonoBehaviour
{
    #region Methods

    // Use this for initialization
    void Start()
    {
        generateDefaultLevel();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void generateConfigs()
    {
    }

    private void generateDefaultLevel()
    {
    }
    #endregion Methods
}
