/*
 * Enumerates three scene identifiers, valued 0 to 2 in declaration order.
 */
namespace Features.Loading
{
    public enum SceneInfo
    {
        Menu, Main, StartCutscene
    }
}
