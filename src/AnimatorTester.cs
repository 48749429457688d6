using UnityEngine;

public class AnimatorTester : MonoBehaviour
{
    [SerializeField] private float Speed;

    private Animator anim;

    private void Awake()
    {
        //Get animator component
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Runs on the physics tick, so the parameter only changes at the fixed timestep rate; Awake
    /// must have found an Animator first.
    /// </summary>
    private void FixedUpdate()
    {
        //Set animator SpeedX param to Speed
        anim.SetFloat("SpeedX", Speed);
    }
}
