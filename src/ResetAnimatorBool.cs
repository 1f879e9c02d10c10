using UnityEngine;

public class ResetAnimatorBool : StateMachineBehaviour {
    public string targetBool;
    public bool status;

    /// <summary>
    /// Runs on every entry to the state, so the bool is set to status again each time.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // change a value as chosen on the StateMachineBehaviour
        animator.SetBool(targetBool, status);
    }
}
