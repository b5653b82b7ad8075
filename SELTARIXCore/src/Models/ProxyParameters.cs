/*
 * Holds a proxy's address, port, user name and password, and each value stays at its default until
 * assigned.
 */
namespace SELTARIX.Core.Models
{
    public class ProxyParameters
    {
        public ProxyParameters()
        {
        }

        public string Address { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
