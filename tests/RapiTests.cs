using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Rapi;
using Xunit;

namespace Tests
{
    public class RapiTests : StandIns
    {
        [Fact]
        public void OSVersionsOfTheDeviceAndOfThisPC()
        {
            // GetOSInfo() and GetOSInfo(false) both describe the device, and GetOSInfo(true)
            // describes this PC.
            SystemVersion device = Rapi.GetOSInfo();
            Assert.Equal("WinCE 5.2 Pocket PC", device.FullOSName);
            Assert.True(device.IsCE);
            Assert.Equal(21234u, Rapi.GetOSInfo(false).BuildNumber);

            Windows("2 5 2 3790 Service Pack 1");
            SystemVersion local = Rapi.GetLocalOSInfo();
            Assert.Equal("Win2003 Service Pack 1", local.FullOSName);
            Assert.True(local.Is2003);
            Assert.Equal("Win2003", Rapi.GetOSInfo(true).OSName);
        }

        [Fact]
        public void FailedDeviceCallsThrow()
        {
            // Device(null) leaves no OS data, so the call fails with file-not-found. An os file
            // holding only "CE" fails as invalid data. No device at all fails with "ActiveSync
            // initialization".
            Device(null);
            Assert.Equal("The system cannot find the file specified.", Assert.Throws<Exception>(() => Rapi.GetOSInfo()).Message);
            File.WriteAllText(Path.Combine(DeviceFolder, "os"), "CE");
            Assert.Equal("The data is invalid.", Assert.Throws<Exception>(() => Rapi.GetOSInfo()).Message);
            NoDevice();
            Assert.Equal("ActiveSync initialization", Assert.Throws<Exception>(() => Rapi.GetOSInfo()).Message);
        }

        [Fact]
        public void DeviceRegistryKeysAndValueNames()
        {
            // The path here is in different case from the path at 292, and both lead to the same
            // values, so the key lookup ignores case.
            RRegistryKey key = RRegistry.LocalMachine.OpenSubKey(@"software\microsoft\.NETCOMPACTFRAMEWORK");
            Assert.Equal(new[] { "1.0.4292.0", "2.0.7045.0", "3.5.7283.0" }, key.ValueNames.ToArray());
            Assert.Equal(3, key.ValueCount);
            key.Close();
            Assert.Equal(new[] { new Version(1, 0, 4292, 0), new Version(2, 0, 7045, 0), new Version(3, 5, 7283, 0) }, Rapi.InstalledRuntimeVersions.ToArray());

            Assert.Null(RRegistry.LocalMachine.OpenSubKey(@"SOFTWARE\Missing"));
            // The same path under CurrentUser gives null, so the two hives are kept apart.
            Assert.Null(RRegistry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\.NETCompactFramework"));
            NoDevice();
            Assert.Null(RRegistry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETCompactFramework"));
            Assert.Empty(Rapi.InstalledRuntimeVersions);
        }

        [Fact]
        public void ConnectionCalls()
        {
            Assert.True(Rapi.IsActiveSyncInstalled());
            Assert.Equal(new Version(4, 5, 0, 0), Rapi.ActiveSyncVersion());
            Assert.True(Rapi.IsConnected);
            Rapi.Disconnect();
            // A device call made after Disconnect still succeeds.
            Assert.Equal(21234u, Rapi.GetOSInfo().BuildNumber);
            NoDevice();
            Assert.False(Rapi.IsConnected);

            // RunActiveSync returns true once the application manager starts, even for an
            // unreadable ini; the log then reports "Cannot read". After RegisterAppManager(null)
            // it returns false.
            Assert.True(Rapi.RunActiveSync(Path.Combine(Root, "no such.ini")));
            Assert.Contains("setup file: " + Path.Combine(Root, "no such.ini") + "\n", WaitForLog("Cannot read"));
            RegisterAppManager(null);
            Assert.False(Rapi.RunActiveSync("Setup.ini"));
        }
    }
}
