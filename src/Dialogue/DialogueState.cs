/*
 * The phases DialogueObject moves through, from before StartDialogue to after the last line.
 */
namespace Dialogue.State {

    public enum DialogueState {
        NotStarted,
        Talking,
        Finished,
    }
}
