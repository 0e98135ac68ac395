using System;

namespace AlleRel.Example
{
    /// <summary>
    /// Fills a service response from the hotspot policy in the registry and prints it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            RegistryRead policy = new RegistryRead();
            SvcResponse response = new SvcResponse
            {
                IcsAllowed = policy.IsEvritraIcsAllowed(),
                CarrierInhibited = policy.IsCarrierInhibit()
            };

            Console.WriteLine("IcsAllowed: " + response.IcsAllowed);
            Console.WriteLine("CarrierInhibited: " + response.CarrierInhibited);
        }
    }
}
