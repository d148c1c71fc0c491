/*
 * Icon choices stored as uint, with the same numbers as WPF's MessageBoxImage.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum MessageBoxImage : uint
    {
        None = 0,
        Hand = 16,
        /// <summary>
        /// Stop and Error are aliases of Hand (16), Warning of Exclamation, and Information of
        /// Asterisk; ToString on an aliased value may return any of its names.
        /// </summary>
        Stop = Hand,
        Error = Hand,
        Question = 32,
        Exclamation = 48,
        Warning = Exclamation,
        Asterisk = 64,
        Information = Asterisk
    }
}
