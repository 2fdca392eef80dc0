/*
 * Decodes a license key, checked by LicenseHelper, into a base64 binary payload and keeps its
 * fields on a License that also implements ILicense. ProcessLicenseData reads the payload into
 * activeFlags and the other fields, runs the hardware check, then calls RefreshLicenseState, which
 * decides whether the license passes. activeFlags carries the bits read from the payload plus
 * working bits, while storedFlags carries the outcome, where 0 means the last refresh passed. The
 * static throttle, counter and feature-check fields are shared by every instance, and
 * CheckSubscriptionExpiry shows a reminder at most once per thread.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using DravoTec.WinForms;

namespace DravoTec.WinForms.Internal
{
    internal sealed class ChartLicense : License, ILicense
    {
        /// <summary>
        /// Same token text that IsBuildWithinLicense compares with the executing assembly's public
        /// key token.
        /// </summary>
        internal const string ExpectedHash = "a1878e2052c08dce";
        private const int SerialDigits = 6;
        private const string SubscriptionKeyPath = @"Software\SysaVo, Inc.\Subscription";
        /// <summary>
        /// Shared by all instances: while set, ShouldSkipCheck reports true only on every fifth
        /// call.
        /// </summary>
        private static bool throttleActive;
        private Type licensedType;
        private string licenseKey;
        /// <summary>
        /// Bits read from the payload plus working bits; x set here means the last
        /// RefreshLicenseState passed.
        /// </summary>
        private LicenseFlags activeFlags;
        /// <summary>
        /// Outcome code of the last processing step: 0 on success, otherwise the single flag naming
        /// the failed stage.
        /// </summary>
        private LicenseFlags storedFlags;
        private DateTime startDate;
        private int serialNumber;
        private int trialDays;
        private int graceDays;
        private char licenseType;
        private char secondaryType;
        private string message;
        /// <summary>
        /// Its b and c bits decide whether RefreshLicenseState keeps w set in activeFlags, before
        /// and after the grace period.
        /// </summary>
        private BinaryChartReader checkMode;
        private string noticeMessage;
        private string expiredMessage;
        /// <summary>
        /// Static, so the hardware feature check in ProcessLicenseData runs at most once per
        /// process, even when it fails and marks the license.
        /// </summary>
        private static bool featuresValidated;
        private string registeredName;
        private string extraData;
        private string hardwareKey;
        private static int checkCounter;
        private string callerToken;
        private string callerAppToken;

        /// <summary>
        /// Runs the defaults constructor first, so initialFlags are ORed onto its w default before
        /// the key is processed.
        /// </summary>
        public ChartLicense(Type licensedType, string key, bool force, LicenseFlags initialFlags) : this(licensedType)
        {
            this.licenseKey = key;
            if (initialFlags != 0)
            {
                this.storedFlags |= initialFlags;
            }
            this.ProcessLicenseData(force, null);
        }

        /// <summary>
        /// Defaults stand until a payload replaces them: a 30-day trial, both type letters 'T' and
        /// check mode d.
        /// </summary>
        public ChartLicense(Type licensedType)
        {
            this.licensedType = licensedType;
            this.storedFlags = LicenseFlags.w;
            this.trialDays = 30;
            this.licenseType = 'T';
            this.secondaryType = 'T';
            this.checkMode = BinaryChartReader.d;
        }

        /// <summary>
        /// Skips header lines up to the first empty line and treats the rest of the stream as the
        /// key; if the stream ends or a read throws first, no key is applied.
        /// </summary>
        public void LoadFromStream(Stream stream)
        {
            StreamReader reader = new StreamReader(stream);
            bool headerPending = true;
            while (true)
            {
                string line;
                try
                {
                    line = reader.ReadLine();
                }
                catch
                {
                    break;
                }
                if (line == null)
                {
                    break;
                }
                if (line.Length == 0)
                {
                    headerPending = false;
                    break;
                }
            }
            if (!headerPending)
            {
                this.ApplyLicenseKey(reader.ReadToEnd());
            }
            // Closing the reader also closes the stream passed in.
            reader.Close();
        }

        public void ApplyLicenseKey(string key)
        {
            this.licenseKey = key;
            this.ProcessLicenseData(false, null);
        }

        public override string LicenseKey
        {
            get { return this.licenseKey; }
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// With key null the stored licenseKey is validated as a license file; otherwise key is
        /// checked against it. Both paths return the base64 payload in str and may update
        /// storedFlags.
        /// </summary>
        internal void ProcessLicenseData(bool force, string key)
        {
            this.hardwareKey = null;
            this.callerAppToken = null;
            this.callerToken = null;
            // Set before the early returns, so an absent or rejected key leaves x in storedFlags
            // and w in activeFlags.
            this.activeFlags |= LicenseFlags.w;
            this.storedFlags |= LicenseFlags.x;
            if (this.licenseKey == null)
            {
                return;
            }
            bool fromFile = false;
            string str;
            if (key == null)
            {
                if (!LicenseHelper.ValidateLicenseFile(this.licensedType, this.licenseKey, out str, out fromFile, ref this.storedFlags))
                {
                    return;
                }
            }
            else if (!LicenseHelper.ValidateKey(key, this.licenseKey, out str, ref this.storedFlags))
            {
                return;
            }
            byte[] buffer;
            try
            {
                buffer = Convert.FromBase64String(str);
            }
            catch
            {
                return;
            }
            MemoryStream input = new MemoryStream(buffer, false);
            BinaryReader reader = new BinaryReader(input);
            // The first Int32 of the payload is read and ignored.
            reader.ReadInt32();
            LicenseFlags previousFlags = this.activeFlags;
            // ORing keeps earlier working bits; this flags word decides which fields follow.
            this.activeFlags = (LicenseFlags) (((int) this.activeFlags) | reader.ReadInt32());
            // Under v the payload carries a versioned header; a format version above 1 is rejected
            // with storedFlags set to v.
            if ((this.activeFlags & LicenseFlags.v) != 0)
            {
                reader.ReadDouble();
                reader.ReadInt32();
                reader.ReadString();
                int version = reader.ReadInt32();
                if (version > 1)
                {
                    this.storedFlags = LicenseFlags.v;
                    return;
                }
                // The second flags word replaces the first one rather than adding to it.
                this.activeFlags = (LicenseFlags) (((int) previousFlags) | reader.ReadInt32());
            }
            // Under u the payload holds only a status code, copied straight into storedFlags.
            if ((this.activeFlags & LicenseFlags.u) != 0)
            {
                this.storedFlags = (LicenseFlags) reader.ReadInt32();
                return;
            }
            // The fields below must be read in exactly this order, each present only when its flag
            // is set; a reordered read shifts every later field.
            if ((this.activeFlags & LicenseFlags.a) != 0)
            {
                this.startDate = ChartHelpers.a(reader.ReadDouble()).Date;
            }
            if ((this.activeFlags & LicenseFlags.b) != 0)
            {
                this.serialNumber = reader.ReadInt32();
            }
            // An absent day count means 0, which IsSubscription and ILicense.Expires treat as
            // non-expiring.
            if ((this.activeFlags & LicenseFlags.c) != 0)
            {
                this.trialDays = reader.ReadInt32();
            }
            else
            {
                this.trialDays = 0;
            }
            if ((this.activeFlags & LicenseFlags.d) != 0)
            {
                reader.ReadInt32();
            }
            if ((this.activeFlags & LicenseFlags.e) != 0)
            {
                this.registeredName = reader.ReadString();
            }
            if ((this.activeFlags & LicenseFlags.f) != 0)
            {
                reader.ReadString();
            }
            if ((this.activeFlags & LicenseFlags.g) != 0)
            {
                this.extraData = reader.ReadString();
            }
            if ((this.activeFlags & LicenseFlags.j) != 0)
            {
                reader.ReadInt32();
            }
            if ((this.activeFlags & LicenseFlags.i) != 0)
            {
                string typeText = reader.ReadString();
                if ((typeText != null) && (typeText.Length > 0))
                {
                    this.licenseType = typeText[0];
                }
            }
            if ((this.activeFlags & LicenseFlags.k) != 0)
            {
                this.graceDays = reader.ReadInt32();
            }
            else
            {
                this.graceDays = 0;
            }
            if ((this.activeFlags & LicenseFlags.r) != 0)
            {
                reader.ReadString();
                reader.ReadInt32();
            }
            if ((this.activeFlags & LicenseFlags.h) != 0)
            {
                reader.ReadString();
            }
            if ((this.activeFlags & LicenseFlags.m) != 0)
            {
                string secondaryText = reader.ReadString();
                if ((secondaryText != null) && (secondaryText.Length > 0))
                {
                    this.secondaryType = secondaryText[0];
                }
            }
            if ((this.activeFlags & LicenseFlags.l) != 0)
            {
                this.hardwareKey = reader.ReadString();
            }
            if ((this.activeFlags & LicenseFlags.n) != 0)
            {
                reader.ReadString();
            }
            // Without an o field the check mode falls back to a, not to the constructor's d.
            if ((this.activeFlags & LicenseFlags.o) != 0)
            {
                this.checkMode = (BinaryChartReader) reader.ReadInt32();
            }
            else
            {
                this.checkMode = BinaryChartReader.a;
            }
            if ((this.activeFlags & LicenseFlags.p) != 0)
            {
                this.noticeMessage = reader.ReadString();
            }
            if ((this.activeFlags & LicenseFlags.q) != 0)
            {
                this.expiredMessage = reader.ReadString();
            }
            // A key that came from a license file always gets a 60-day window, with a and c set so
            // RefreshLicenseState checks it.
            if (fromFile)
            {
                this.trialDays = 60;
                this.activeFlags |= LicenseFlags.a | LicenseFlags.c;
            }
            // Reset to success before the hardware check, which can set it again.
            this.storedFlags = 0;
            this.activeFlags |= LicenseFlags.w | LicenseFlags.x;
            reader.Close();
            input.Close();
            // The hardware check needs both a hardware key and either force or the t flag; t
            // without a hardware key marks the license aa|u instead.
            if ((force || ((this.activeFlags & LicenseFlags.t) != 0)) && (this.hardwareKey != null))
            {
                if (!featuresValidated)
                {
                    if (!HardwareFingerprint.ValidateLicenseFeatures(this.activeFlags, this.hardwareKey, ref this.storedFlags))
                    {
                        // A failure is fatal (storedFlags l, no refresh) when forced or when t is
                        // absent; with t and no force the license only gets marked aa|u.
                        if (((this.activeFlags & LicenseFlags.t) == 0) || force)
                        {
                            this.storedFlags |= LicenseFlags.l;
                            return;
                        }
                        this.activeFlags |= LicenseFlags.aa | LicenseFlags.u;
                    }
                    featuresValidated = true;
                }
            }
            else if ((this.activeFlags & LicenseFlags.t) != 0)
            {
                this.activeFlags |= LicenseFlags.aa | LicenseFlags.u;
            }
            // Caller tokens come from the extra data and are read later by ResolveCaller.
            this.callerToken = this.GetExtraField("caller");
            this.callerAppToken = this.GetExtraField("callerApp");
            this.RefreshLicenseState();
        }

        /// <summary>
        /// Acts only when x is set, clears it, and sets it again only if every check passes, so a
        /// failed refresh leaves x clear and later calls return at once until ProcessLicenseData
        /// sets x again.
        /// </summary>
        internal void RefreshLicenseState()
        {
            if ((this.activeFlags & LicenseFlags.x) == 0)
            {
                return;
            }
            this.activeFlags &= ~LicenseFlags.x;
            bool graceExpired = this.IsGraceExpired();
            if ((this.activeFlags & LicenseFlags.p) != 0)
            {
                this.message = this.noticeMessage;
            }
            // After the grace period the expired text replaces any notice text; w survives only if
            // checkMode has c, and before expiry only if it has b.
            if (graceExpired)
            {
                this.message = this.expiredMessage;
                if ((this.checkMode & BinaryChartReader.c) == 0)
                {
                    this.activeFlags &= ~LicenseFlags.w;
                }
            }
            else if ((this.checkMode & BinaryChartReader.b) == 0)
            {
                this.activeFlags &= ~LicenseFlags.w;
            }
            // The date check runs only when both the start date (a) and day count (c) are present;
            // subscriptions compare the build date, others today's date.
            if ((this.activeFlags & (LicenseFlags.a | LicenseFlags.c)) == (LicenseFlags.a | LicenseFlags.c))
            {
                bool valid = this.IsSubscription() ? this.IsBuildWithinLicense() : this.IsWithinTrialDays(this.trialDays);
                if (!valid)
                {
                    this.storedFlags = LicenseFlags.a;
                    return;
                }
            }
            if ((this.activeFlags & LicenseFlags.aa) != 0)
            {
                this.storedFlags = LicenseFlags.aa;
                return;
            }
            this.activeFlags |= LicenseFlags.x;
            this.storedFlags = 0;
        }

        /// <summary>
        /// Both ends are inclusive, in UTC calendar days: start day D with days 30 passes from D
        /// through D+30. A negative count always fails.
        /// </summary>
        internal bool IsWithinTrialDays(int days)
        {
            DateTime date = DateTime.UtcNow.Date;
            return ((date >= this.startDate) && (date <= this.startDate.AddDays((double) days)));
        }

        /// <summary>
        /// Returns false unless the executing assembly's public key token matches the constant. The
        /// build time is the fixed base day plus Version.Build days plus Revision times two
        /// seconds, so Build 10 and Revision 100 give base + 10 days + 200 s. It passes while that
        /// time is not after startDate + trialDays.
        /// </summary>
        internal bool IsBuildWithinLicense()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            if (LicenseHelper.GetPublicKeyTokenText(executingAssembly) != "a1878e2052c08dce")
            {
                return false;
            }
            Version version = executingAssembly.GetName().Version;
            DateTime time = new DateTime(0x7d0, 1, 1).AddDays((double) version.Build).AddSeconds((double) (version.Revision * 2));
            return (this.startDate.AddDays((double) this.trialDays) >= time);
        }

        /// <summary>
        /// A grace count of 0 or less never expires.
        /// </summary>
        internal bool IsGraceExpired()
        {
            if (this.graceDays <= 0)
            {
                return false;
            }
            return !this.IsWithinTrialDays(this.graceDays);
        }

        /// <summary>
        /// Reads name from extraData in name=value;... form, finding the first occurrence of
        /// "name=" and stopping at the next ';' or end of text. With "caller=abc;callerApp=xyz" and
        /// "callerApp", the match is at 11, no ';' follows, so the value starts at 21 and is "xyz".
        /// </summary>
        internal string GetExtraField(string name)
        {
            if (this.extraData == null)
            {
                return null;
            }
            int index = this.extraData.IndexOf(string.Format(CultureInfo.InvariantCulture, "{0}=", new object[] { name }));
            if (index == -1)
            {
                return null;
            }
            int end = this.extraData.IndexOf(';', index);
            if (end == -1)
            {
                end = this.extraData.Length;
            }
            index += name.Length + 1;
            return this.extraData.Substring(index, end - index);
        }

        /// <summary>
        /// Returns false for a grace count of -1, true without checks when unforced and t is
        /// absent. Already-marked (aa) licenses fail; a v license passes at once. Otherwise it
        /// needs a hardware key and a passing feature check, and success sets v so later calls skip
        /// the check.
        /// </summary>
        internal bool TryApplyKey(bool force)
        {
            if (this.graceDays == -1)
            {
                return false;
            }
            if (!force && ((this.activeFlags & LicenseFlags.t) == 0))
            {
                return true;
            }
            if ((this.activeFlags & LicenseFlags.aa) != 0)
            {
                return false;
            }
            if ((this.activeFlags & LicenseFlags.v) != 0)
            {
                return true;
            }
            // Receives the status code from the check, which is not kept on this license.
            LicenseFlags result = 0;
            if (this.hardwareKey == null)
            {
                return false;
            }
            if (!HardwareFingerprint.ValidateLicenseFeatures(this.activeFlags | LicenseFlags.t, this.hardwareKey, ref result))
            {
                return false;
            }
            this.activeFlags |= LicenseFlags.v;
            return true;
        }

        /// <summary>
        /// Shallow copy: the new license shares all reference fields and keeps its own copy of the
        /// flags.
        /// </summary>
        internal ChartLicense Clone()
        {
            return (ChartLicense) this.MemberwiseClone();
        }

        /// <summary>
        /// When forced or ShouldSkipCheck reports true, the returned license is marked aa;
        /// otherwise aa is only cleared from its storedFlags. With copy false, this instance itself
        /// is changed.
        /// </summary>
        internal ChartLicense CopyForValidation(bool copy, bool force)
        {
            ChartLicense license = copy ? this.Clone() : this;
            if (force || this.ShouldSkipCheck())
            {
                license.MarkValidated();
                return license;
            }
            license.storedFlags &= ~LicenseFlags.aa;
            return license;
        }

        internal bool HasPersistedFlag()
        {
            return ((this.storedFlags & LicenseFlags.aa) != 0);
        }

        /// <summary>
        /// The counter is static and never reset: with the throttle on, calls 1 to 4 return false
        /// and call 5 returns true and turns the throttle off, so later calls return true.
        /// </summary>
        internal bool ShouldSkipCheck()
        {
            if (!throttleActive)
            {
                return true;
            }
            checkCounter++;
            if ((checkCounter % 5) != 0)
            {
                return false;
            }
            throttleActive = false;
            return true;
        }

        internal void MarkValidated()
        {
            this.activeFlags |= LicenseFlags.aa;
            this.storedFlags = this.storedFlags | LicenseFlags.aa;
        }

        internal void ClearPersistentFlag()
        {
            this.activeFlags &= ~LicenseFlags.aa;
            this.storedFlags = this.storedFlags & ~LicenseFlags.aa;
        }

        internal LicenseFlags GetStoredFlags()
        {
            return this.storedFlags;
        }

        internal void SetStoredFlags(LicenseFlags flags)
        {
            this.storedFlags = flags;
        }

        internal LicenseFlags GetActiveFlags()
        {
            return this.activeFlags;
        }

        internal void SetActiveFlags(LicenseFlags flags)
        {
            this.activeFlags = flags;
        }

        internal static bool IsThrottleActive()
        {
            return throttleActive;
        }

        internal static void SetThrottleActive(bool value)
        {
            throttleActive = value;
        }

        internal void ClearLicenseKey()
        {
            this.licenseKey = null;
        }

        internal char GetLicenseType()
        {
            return this.licenseType;
        }

        internal char GetSecondaryType()
        {
            return this.secondaryType;
        }

        /// <summary>
        /// A 'S' type letter alone is not enough; a zero day count means non-expiring.
        /// </summary>
        internal bool IsSubscription()
        {
            return ((this.trialDays != 0) && (this.licenseType == 'S'));
        }

        internal string GetExtraData()
        {
            return this.extraData;
        }

        string ILicense.GetExtraValue(string key)
        {
            return this.GetExtraField(key);
        }

        bool ILicense.Expires
        {
            get { return (this.trialDays != 0); }
        }

        DateTime ILicense.ActivationDate
        {
            get { return this.startDate; }
        }

        internal string GetNagMessage()
        {
            return this.message;
        }

        // The painting and mouse code ask for these under short names: b whether the upgrade
        // notice covers the chart (clicks go to the upgrade dialog, the bottom notice is not
        // drawn), d the serial text, f the active flags, o the notice line.
        internal bool b()
        {
            return this.HasPersistedFlag();
        }

        internal string d()
        {
            return this.ComputeSerial();
        }

        internal LicenseFlags f()
        {
            return this.GetActiveFlags();
        }

        internal string o()
        {
            return this.message;
        }

        bool ILicense.Expired
        {
            // Uses the same inclusive window as IsWithinTrialDays, so a license without a start
            // date or day count compares against their defaults.
            get { return !this.IsWithinTrialDays(this.trialDays); }
        }

        string ILicense.Serial
        {
            get { return this.ComputeSerial(); }
        }

        string ILicense.Message
        {
            get { return this.message; }
        }

        int ILicense.DaysRemaining
        {
            // Truncates the UTC day difference; past the end it goes negative, and since both
            // dates are midnights the count is exact.
            get {
                DateTime date = DateTime.UtcNow.Date;
                DateTime time2 = this.startDate.AddDays((double) this.trialDays);
                TimeSpan span = time2 - date;
                return (int) span.TotalDays;
            }
        }

        /// <summary>
        /// Interleaves the six-digit serial text with six digits of a name-based hash, appended to
        /// the registered name. The hash is serial×13×27×17 multiplied by each ASCII byte of the
        /// name up to a zero byte, wrapping as uint; digits are taken from index 5 down to 0. For
        /// serial 42 and name "A": 250614×65 = 16289910, giving "A090908024621".
        /// </summary>
        internal string ComputeSerial()
        {
            string serialText = this.serialNumber.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0');
            // The product is computed as int before the cast, so large serials wrap before the
            // name bytes are multiplied in.
            uint num = (uint) (((this.serialNumber * 13) * 0x1b) * 0x11);
            byte[] buffer = new ASCIIEncoding().GetBytes(this.registeredName);
            for (int i = 0; (i < buffer.Length) && (buffer[i] != 0); i++)
            {
                num *= buffer[i];
            }
            // PadLeft only lengthens short values; hashes of more than six digits are cut to their
            // first six by the loop below.
            string hashText = num.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0');
            string serial = this.registeredName;
            for (int j = 0; j < 6; j++)
            {
                serial += serialText.Substring(j, 1);
                serial += hashText.Substring((6 - j) - 1, 1);
            }
            return serial;
        }

        /// <summary>
        /// If ChartHelpers.c holds for the app token, the caller token (when c does not hold for
        /// it) must equal the key LicenseHelper derives for callerType. Otherwise the app token
        /// must equal the entry assembly's public key token text. A mismatch adds ao to
        /// storedFlags.
        /// </summary>
        internal void ResolveCaller(Type callerType)
        {
            if (ChartHelpers.c(this.callerAppToken))
            {
                if (!ChartHelpers.c(this.callerToken))
                {
                    string callerKey = LicenseHelper.GetCallerLicenseKey(callerType, null);
                    if (this.callerToken != callerKey)
                    {
                        this.storedFlags |= LicenseFlags.ao;
                    }
                }
            }
            else
            {
                string entryToken = LicenseHelper.GetPublicKeyTokenText(Assembly.GetEntryAssembly());
                if (this.callerAppToken != entryToken)
                {
                    this.storedFlags |= LicenseFlags.ao;
                }
            }
        }

        /// <summary>
        /// Runs for subscriptions only, once per thread: the named data slot is set at the end, so
        /// later calls on the same thread return early.
        /// </summary>
        internal void CheckSubscriptionExpiry()
        {
            if (!this.IsSubscription())
            {
                return;
            }
            LocalDataStoreSlot namedDataSlot = Thread.GetNamedDataSlot("ELDEVEX.SubscriptionExpired");
            if (Thread.GetData(namedDataSlot) != null)
            {
                return;
            }
            if (((ILicense) this).Expired)
            {
                this.ShowSubscriptionReminder(((ILicense) this).DaysRemaining);
            }
            else
            {
                int daysLeft = ((ILicense) this).DaysRemaining;
                // Reminders start at 60 days left and repeat every 7 days, then every 3 days from
                // 30 days left, then daily from 7 days left. With 20 days left and a reminder 2
                // days ago the interval is 3 and nothing is shown.
                if (daysLeft <= 60)
                {
                    bool remind = true;
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\SysaVo, Inc.\Subscription", true);
                    if (key == null)
                    {
                        // The key under the current user is created on first use so the reminder
                        // date can be stored.
                        key = Registry.CurrentUser.CreateSubKey(@"Software\SysaVo, Inc.\Subscription", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }
                    object obj2 = key.GetValue("LastReminder");
                    DateTime time;
                    // A missing or unparsable date counts as never reminded. The date is written
                    // with the current culture's default format and parsed back the same way.
                    if ((obj2 != null) && DateTime.TryParse(obj2.ToString(), out time))
                    {
                        int interval;
                        if (daysLeft <= 7)
                        {
                            interval = 1;
                        }
                        else if (daysLeft <= 30)
                        {
                            interval = 3;
                        }
                        else
                        {
                            interval = 7;
                        }
                        TimeSpan span = DateTime.UtcNow.Date - time;
                        if (span.TotalDays < interval)
                        {
                            remind = false;
                        }
                    }
                    if (remind)
                    {
                        key.SetValue("LastReminder", DateTime.UtcNow.Date.ToString());
                        this.ShowSubscriptionReminder(daysLeft);
                    }
                    key.Close();
                }
            }
            Thread.SetData(namedDataSlot, true);
        }

        /// <summary>
        /// Loads the license manager executable from the common program files folder and calls its
        /// static Show method by reflection with the days left and the serial.
        /// </summary>
        private void ShowSubscriptionReminder(int daysRemaining)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"SysaVo\License Manager\SysaVo.LicenseManager.exe");
            Assembly assembly = Assembly.LoadFile(path);
            Type type = assembly.GetType("SysaVo.LicenseManager.SubscriptionDesignTimeUI");
            MethodInfo method = type.GetMethod("Show");
            method.Invoke(null, new object[] { daysRemaining, ((ILicense) this).Serial });
        }
    }
}
