/*
 * Holds the skill counter's single signal, Skill, valued 0.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum SkillCounterEvent
    {
        Skill
    }
}
