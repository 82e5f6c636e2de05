/*
 * Maps a CommandType to a small integer index: COMMAND and any unlisted value give 0,
 * SUBSYSTEMCOMMAND gives 1, QUERY gives 3, and no case yields 2.
 */
namespace Agilent.Vee.UIControls
{
    static class CommandTypeToIcon
    {
        public static int MapCommandTypeToIcon(CommandType type)
        {
            switch (type)
            {
                case CommandType.COMMAND:
                    return 0;
                case CommandType.SUBSYSTEMCOMMAND:
                    return 1;
                case CommandType.QUERY:
                    return 3;
                default:
                    return 0;
            }
        }
    }
}
