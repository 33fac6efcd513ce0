using UnityEngine;

public class DeathState : StateMachineBehaviour
{
    //Destroys the fish when the death state is entered
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Destroys the whole object as soon as the animator enters this state.
        Destroy(animator.gameObject);
    }
}
