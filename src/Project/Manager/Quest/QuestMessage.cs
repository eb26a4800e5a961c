/*
 * Plain message record holding the text, a completion flag and a display duration. The
 * parameterless constructor leaves them at null, false and 0.
 */
namespace Assets.Scripts.Project.Manager.Quest
{
    public class QuestMessage
    {
        public QuestMessage()
        {
            
        }
        
        public QuestMessage(string message, bool isCompleted, float duration)
        {
            Duration = duration;
            IsCompleted = isCompleted;
            Message = message;
        }
        
        public float Duration { get; set; }

        public bool IsCompleted { get; set; }

        public string Message { get; set; }
    }
}
