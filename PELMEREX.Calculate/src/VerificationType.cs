/*
 * Lists which verification applies: splice, anchorage or none, with fixed values.
 */
namespace PELMEREX.Calculate
{
    public enum VerificationType
    {
        SPLICE = 0,
        ANCHORAGE = 1,
        NONE = 2
    }
}
