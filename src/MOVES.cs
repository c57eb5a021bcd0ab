using UnityEngine;

[DisallowMultipleComponent]
public class MOVES : MonoBehaviour
    {
        [SerializeField] private Vector3 Fuck;
        [SerializeField] private float Speed;
        [SerializeField, Range(0f,1f)] float Progress;
        Vector3 StartPosition;
        // Start is called before the first frame update
        void Start()
        {
            // Captured once so the offset is always applied from the original spot and never
            // accumulates.
            StartPosition = transform.position;
        }

        // Update is called once per frame
        void Update()
        {

            // PingPong moves Progress from 0 to 1 and back. With Speed 0.5, each leg takes 2
            // seconds, so the object swings between its start and start plus the full offset.
            Progress = Mathf.PingPong(Time.time  * Speed , 1f);

            Vector3 offset = Fuck * Progress;

            transform.position = StartPosition + offset;
        }
    }
