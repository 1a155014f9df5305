using System;
using Microsoft.Win32;
using Xunit;

// The registry tests share one registry, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartKey.Tests
{
    /// <summary>
    /// Base of every test that touches the registry: it starts and ends with no Software\Evritra
    /// key under HKCU or HKLM.
    /// </summary>
    public abstract class RegistryTest : IDisposable
    {
        protected RegistryTest()
        {
            Dispose();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Evritra", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Evritra", false);
        }
    }
}
