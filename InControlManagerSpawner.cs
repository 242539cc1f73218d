/*
 * Makes sure an InControl manager exists. If none is tagged, it defaults EnableXInput to 1 and
 * instantiates the prefab. It always destroys itself afterwards.
 */
using UnityEngine;

public class InControlManagerSpawner : MonoBehaviour
{
    public GameObject prefab;

    private void Awake()
    {
        if (!GameObject.FindWithTag("InControlManager"))
        {
            if(!PlayerPrefs.HasKey("EnableXInput"))
            {
                PlayerPrefs.SetInt("EnableXInput", 1);
                PlayerPrefsManager.SavePlayerPrefs();
            }

            Instantiate(prefab);
        }

        Destroy(gameObject);
    }
}
