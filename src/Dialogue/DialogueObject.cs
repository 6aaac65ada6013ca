using UnityEngine;
using Dialogue.State;

namespace Dialogue {

    /// <summary>
    /// The talk panel: StartDialogue shows the first line, each click the next, and the panel hides
    /// after the last.
    /// </summary>
    public class DialogueObject : MonoBehaviour {

        public string[] lines;

        public UILabel label;

        private DialogueState state = DialogueState.NotStarted;

        private int index;

        public void StartDialogue(){
            index = 0;
            state = DialogueState.Talking;
            gameObject.SetActive(true);
            label.text = lines[index];
        }

        void OnClick(){
            if (state != DialogueState.Talking){
                return;
            }

            index++;
            if (index < lines.Length){
                label.text = lines[index];
            }else{
                state = DialogueState.Finished;
                gameObject.SetActive(false);
            }
        }
    }
}
