using UnityEngine;
using UnityEngine.SceneManagement;


    public class MainMenu : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Build index 1 is the first level. The level wrap in RocketEngine also returns
                // here, never to index 0.
                SceneManager.LoadScene(1);
            }
        }
    }
