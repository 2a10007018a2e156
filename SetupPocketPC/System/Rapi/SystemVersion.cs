/*
 * Holds an operating system's platform id, version numbers, build number and an optional version
 * text, and turns them into a readable name. OSName picks a naming helper by platform id,
 * FullOSName appends the version text when present, and the Is properties test the same fields for
 * particular releases. The constructor is internal, so instances come from within the assembly,
 * such as the result of Rapi.GetLocalOSInfo that FormCheck reads.
 */
using Microsoft.Win32;

namespace System.Rapi
{
    public class SystemVersion
    {
        const string unknown = "unknown";

        private uint _majorVersion;
        private uint _minorVersion;
        private uint _buildNumber;
        private uint _platformId;
        /// <summary>
        /// Optional extra version text; null leaves FullOSName equal to OSName.
        /// </summary>
        private string _version;


        /// <summary>
        /// The major version of the target OS
        /// </summary>
        public uint MajorVersion
        {
            get
            {
                return _majorVersion;
            }
        }

        /// <summary>
        /// The minor version of the target OS
        /// </summary>
        public uint MinorVersion
        {
            get
            {
                return _minorVersion;
            }
        }

        public uint BuildNumber
        {
            get
            {
                return _buildNumber;
            }
        }

        public uint PlatformId
        {
            get
            {
                return _platformId;
            }
        }


        internal SystemVersion(uint platformID, uint majorVersion, uint minorVersion, uint buildNumber, string version)
        {
            _majorVersion = majorVersion;
            _minorVersion = minorVersion;
            _buildNumber = buildNumber;
            _platformId = platformID;
            _version = version;
        }

        /// <summary>
        /// The name of the target OS
        /// </summary>
        public string OSName
        {
            get
            {
                // Any platform id not matched here yields unknown.
                switch (_platformId)
                {
                    case Rapi.VER_PLATFORM_WIN32s:
                        return Win3Name();

                    case Rapi.VER_PLATFORM_WIN32_WINDOWS:
                        return Win95Name();

                    case Rapi.VER_PLATFORM_WIN32_NT:
                        return WinNTName();

                    case Rapi.VER_PLATFORM_WIN32_CE:
                        return WinCEName();
                    default:
                        return unknown;
                }
            }
        }

        public string FullOSName
        {
        
            get
            {
                string name = this.OSName;
                if (_version != null)
                {
                    // For example, OSName WinXP with version text SP2 gives "WinXP SP2".
                    name = name + " " + this._version;
                }
                return name;
            }
        }

        public bool IsCE
        {
            get
            {
                return _platformId == Rapi.VER_PLATFORM_WIN32_CE;
            }
        }

        #region IsXYZ

        public bool IsXP
        {
            get
            {
                return _platformId == Rapi.VER_PLATFORM_WIN32_NT && _majorVersion == 5 && _minorVersion == 1;
            }
        }

        public bool Is2003
        {
            get
            {
                return _platformId == Rapi.VER_PLATFORM_WIN32_NT && _majorVersion == 5 && _minorVersion == 2;
            }
        }

        public bool Is16Bit
        {
            get
            {
                // Relies on the numeric order of the platform ids: true for the Win32s and Win32
                // Windows ids and for any id not above the latter.
                return  _platformId <= Rapi.VER_PLATFORM_WIN32_WINDOWS;
            }
        }
        #endregion

        private string Win3Name()
        {
            // The major version becomes the digit after "3.", so major 1 gives Win 3.1.
            return "Win 3." + _majorVersion.ToString();
        }

        private string WinCEName()
        {
            return "WinCE " + _majorVersion.ToString() + "." + _minorVersion.ToString();
        }

        private string WinNTName()
        {
            // NT majors 3 and 4 print their minor, major 5 maps minors 0 to 2 to names, and
            // anything else is unknown.
            switch (_majorVersion)
            {
                case 3:
                    return "NT 3." + _minorVersion.ToString();
                case 4:
                    return "NT 4." + _minorVersion.ToString();
                case 5:
                    switch (_minorVersion)
                    {
                        case 0:
                            return "Win 2000";
                        case 1:
                            return "WinXP";
                        case 2:
                            return "Win2003";
                        default:
                            return unknown;
                    }
                default:
                    return unknown;
            }
        }

        private string Win95Name()
        {
            if (_majorVersion != 4) return unknown;
            // All names here need major 4; minor 0 is split by build: exactly 950 is Win95, 951 to
            // 1080 is SP1, anything else unknown.
            if (_minorVersion == 0)
            {
                if (_buildNumber == 950)
                {
                    return "Win95";
                }
                else if (_buildNumber > 950 && _buildNumber <= 1080)
                {
                    return "Win95 SP1";
                }
                else return "Win95 unknown";
            }
            // Minors 1 to 9 with a build above 1080 give Win95 OSR2.
            if (_minorVersion < 10)
            {
                if (_buildNumber > 1080)
                {
                    return "Win95 OSR2";
                }
                else return "Win95 unknown";
            }
            // Minor 10 with build 1998 gives Win98, and 1999 to 2137 gives SP1.
            if (_minorVersion == 10)
            {
                if (_buildNumber == 1998)
                {
                    return "Win98";
                }
                else if (_buildNumber > 1998 && _buildNumber < 2138)
                {
                    return "Win98 SP1";
                }
                else return "Win98 unknown";
            }
            // Minor 90 is WinME only at build 3000.
            if (_minorVersion == 90)
            {
                if (_buildNumber == 3000)
                {
                    return "WinME";
                }
                else return "WinME unknown";
            }
            // Any other minor, such as 50, falls through to this text, which keeps its trailing
            // space.
            return "16-bit ";
        }
    }
}
