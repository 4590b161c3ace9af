/*
 * Three progress states for a map level, marked serializable for Unity.
 */
namespace Map
{
    [System.Serializable]
    public enum LevelState { Locked, Unlocked, Finished }
}
