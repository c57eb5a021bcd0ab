/*
 * Flies a physics rocket through a level. Each frame in the Playing state, Update turns the rocket
 * with A/D and thrusts with Space, spending Energy and showing it in EnergyUI. Collisions are
 * routed by the other object's tag: Finish schedules the next scene, "monsterenergy" adds energy
 * and removes the pickup, "Bro" only prints, and any other tag kills the rocket and schedules
 * scene 1. The state field stops both input and further collision handling once an outcome is
 * reached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



    public class RocketEngine : MonoBehaviour
    {
        /// <summary>
        /// Turn speed in degrees per second, because POVOROT scales it by frame time.
        /// </summary>
        [SerializeField] float skorost = 100f;
        [SerializeField] float skorostvzleta = 200f;
        [SerializeField] float Energy = 100;
        [SerializeField] int EnergyMonster = 10;

        enum State
        {
            Playing,
            Dead,
            NextLevel
        }
        State state = State.Playing;

        Rigidbody rigidBody;
        AudioSource audioSource;

        [SerializeField] AudioClip rocketsound;
        [SerializeField] AudioClip rocketwin;
        [SerializeField] AudioClip gameover;

        [SerializeField] ParticleSystem ogonotraketi;
        [SerializeField] ParticleSystem vzruvraketi;
        [SerializeField] ParticleSystem completelevel;


        [SerializeField] Text EnergyUI;

        // Start is called before the first frame update
        void Start()
        {
            EnergyUI.text = Energy.ToString(); 
            state = State.Playing;
            rigidBody = GetComponent<Rigidbody>();
            audioSource = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {
            // Input runs only while Playing, so the audioSource.Stop in RAKETAVZLET cannot cut off
            // the win or game-over clip after a collision.
            if (state == State.Playing)
            {
                POVOROT();
                RAKETAVZLET();
                DebugKeys();

            }

        }

        void DebugKeys()
        {
            if (Input.GetKeyDown(KeyCode.L))
            {
                LoadNextLevel();
            }

        }

        void OnCollisionEnter(Collision collision)
        {
            // Later hits are ignored after an outcome, so a second contact cannot change the state
            // or schedule another scene load.
            if (state == State.Dead || state == State.NextLevel)
            {
                return;
            }

            switch (collision.gameObject.tag)
            {
                case "Bro":
                    print("OKI-DOKI");
                    break;
                case "Finish":
                    state = State.NextLevel;
                    audioSource.Stop();
                    audioSource.PlayOneShot(rocketwin);
                    // Invoke finds the method by its string name, so renaming LoadNextLevel or
                    // LoadFirstLevel without updating these strings stops the scene load.
                    Invoke("LoadNextLevel", 2f);
                    completelevel.Play();
                    break;
                case "monsterenergy":
                    PlusEnergy(200, collision.gameObject);
                    break;

                default:
                    state = State.Dead;
                    audioSource.Stop();
                    audioSource.PlayOneShot(gameover);
                    vzruvraketi.Play();
                    Invoke("LoadFirstLevel", 1.5f);
                    break;
            }

        }



        void PlusEnergy(int energyToAdd, GameObject energyObj)
        {
            // The collider is turned off first because Destroy only takes effect at the end of the
            // frame, and this keeps the pickup from being hit again before then.
            energyObj.GetComponent<BoxCollider>().enabled = false;
            Energy += energyToAdd;
            EnergyUI.text = Mathf.RoundToInt(Energy).ToString();
            Destroy(energyObj);
           
        }

        void LoadNextLevel()
        {
            int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
            int nextSceneIndex = currentSceneIndex + 1;
            // With 4 scenes in the build, index 3 gives 4, which equals the count, so play wraps
            // to index 1 and skips index 0.
            if (nextSceneIndex == SceneManager.sceneCountInBuildSettings)
            {
                nextSceneIndex = 1;
            }
            SceneManager.LoadScene(nextSceneIndex);
        }

        private void LoadFirstLevel()
        {
           
           SceneManager.LoadScene(1);
         }

        void RAKETAVZLET()
        {
            if (Input.GetKey(KeyCode.Space) && (Energy > 0))
            {
                // With EnergyMonster at 10 and 60 frames per second, each frame takes about 0.17.
                // The last frame can push Energy slightly below zero, and the Energy > 0 check
                // then stops thrust.
                Energy -= EnergyMonster * Time.deltaTime;
                EnergyUI.text = Mathf.RoundToInt(Energy).ToString();
                rigidBody.AddRelativeForce(Vector3.up * skorostvzleta * Time.deltaTime);
                // Checking isPlaying keeps the thrust clip from restarting every frame.
                if (!audioSource.isPlaying)
                    audioSource.PlayOneShot(rocketsound);
                ogonotraketi.Play();
            }
            else
            {
                audioSource.Stop();
                ogonotraketi.Stop();
            }
        }

        void POVOROT()
        {
             float ScharostPovorota = skorost * Time.deltaTime;

            // Physics rotation is frozen while the transform is turned by hand, then released at
            // the end.
            rigidBody.freezeRotation = true;
            if (Input.GetKey(KeyCode.A))
            {

                transform.Rotate(Vector3.forward * ScharostPovorota);
            }
            else if (Input.GetKey(KeyCode.D))
            {

                transform.Rotate(-Vector3.forward * ScharostPovorota);
            }
            
                rigidBody.freezeRotation = false;


        }
    }
