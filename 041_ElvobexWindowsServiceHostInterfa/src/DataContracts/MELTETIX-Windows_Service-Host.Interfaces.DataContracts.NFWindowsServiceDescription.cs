/*
 * Settable record of name, display name and description, taken by four service contracts.
 */
namespace Elvobex.WindowsServiceHost.Interfaces.DataContracts
{
    public class NFWindowsServiceDescription
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
    }
}
