using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// Settings stored in the Windows registry (under Mono, in ~/.mono/registry).
	/// Paths use '/': "DefaultLanguages/SourceLanguage" is the value SourceLanguage of the sub-key DefaultLanguages.
	/// Every value is stored as text.
	/// </summary>
	public class Registry : IDisposable {
		const string CompanyKey = @"Software\TorbeTra";

		static Registry mSharedTorbeTra;
		static Registry mShared;
		static readonly byte[] mSalt = Encoding.UTF8.GetBytes("TELTATRO.CoreKit.Registry");

		RegistryKey mRootKey;

		#region Construction

		/// <summary>Wraps a key; null stands for a key that does not exist.</summary>
		protected Registry(RegistryKey key) {
			mRootKey = key;
		}

		/// <summary>Opens (creating it if needed) the sub-key at path below parent.</summary>
		public Registry(Registry parent, string path) : this(parent.RootKey.CreateSubKey(ToKeyPath(path))) {
		}

		/// <summary>The settings shared by every TorbeTra program (HKCU\Software\TorbeTra).</summary>
		public static Registry SharedTorbeTra {
			get {
				if (mSharedTorbeTra == null)
					mSharedTorbeTra = new Registry(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CompanyKey));
				return mSharedTorbeTra;
			}
		}

		/// <summary>The same settings as <see cref="SharedTorbeTra"/>.</summary>
		public static Registry SharedMadCap {
			get { return SharedTorbeTra; }
		}

		/// <summary>The settings of the running program: HKCU\Software\TorbeTra\&lt;program name&gt;, e.g. Lingo or Align.</summary>
		public static Registry Shared {
			get {
				if (mShared == null) {
					Assembly entry = Assembly.GetEntryAssembly();
					string name = entry != null ? entry.GetName().Name : Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
					mShared = new Registry(SharedTorbeTra, name);
				}
				return mShared;
			}
		}

		/// <summary>The underlying key; null when a read-only key does not exist.</summary>
		public RegistryKey RootKey {
			get { return mRootKey; }
		}

		/// <summary>Closes the key.</summary>
		public void Dispose() {
			if (mRootKey != null)
				mRootKey.Close();
			mRootKey = null;
		}

		#endregion
		#region Values

		/// <summary>The text at path, or defaultValue when there is none.</summary>
		public string GetString(string path, string defaultValue) {
			object value = Read(path);
			return value == null ? defaultValue : value.ToString();
		}

		/// <summary>The text at path, or null.</summary>
		public string GetAttributeString(string path) {
			return GetString(path, null);
		}

		/// <summary>The boolean at path, or defaultValue.</summary>
		public bool GetBool(string path, bool defaultValue) {
			return Value.GetBooleanValue(Read(path), defaultValue);
		}

		/// <summary>The integer at path, or defaultValue.</summary>
		public int GetInt(string path, int defaultValue) {
			return Value.GetIntValue(Read(path), defaultValue);
		}

		/// <summary>The enum member (by name or number) at path, or defaultValue.</summary>
		public T GetEnumValue<T>(string path, T defaultValue) where T : struct {
			T result;
			string s = GetString(path, null);
			return s != null && Enum.TryParse(s, true, out result) ? result : defaultValue;
		}

		/// <summary>Stores value as text at path; null removes it.</summary>
		public void Set(string path, object value) {
			Write(path, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		/// <summary>Stores value at path, as <see cref="Set"/> does.</summary>
		public void SetAttribute(string path, string value) {
			Write(path, value);
		}

		/// <summary>Stores value encrypted for the current user at path.</summary>
		public void SetProtected(string path, string value) {
			Write(path, Protect(value));
		}

		#endregion
		#region Lists

		/// <summary>The list stored in this key.</summary>
		public StringList GetStringList() {
			return ReadList(null, false);
		}

		/// <summary>Replaces the list stored in this key.</summary>
		public void SetList(StringList list) {
			WriteList(null, list, false);
		}

		/// <summary>The encrypted list at path, decrypted.</summary>
		public StringList GetProtectedStringList(string path) {
			return ReadList(path, true);
		}

		/// <summary>Stores list at path, each item encrypted for the current user.</summary>
		public void SetProtectedList(string path, StringList list) {
			WriteList(path, list, true);
		}

		StringList ReadList(string path, bool isProtected) {
			StringList list = new StringList();
			string[] items = Read(path ?? "List") as string[];
			if (items == null)
				return list;
			foreach (string item in items) {
				string s = isProtected ? Unprotect(item) : item;
				if (s != null)
					list.Add(s);
			}
			return list;
		}

		void WriteList(string path, StringList list, bool isProtected) {
			string[] items = new string[list.Count];
			for (int i = 0; i < items.Length; i++)
				items[i] = isProtected ? Protect(list[i]) : list[i];
			Write(path ?? "List", items);
		}

		#endregion
		#region Static helpers

		/// <summary>Registers a file extension, opened by the running program, for the current user.</summary>
		public static void RegisterFileExtension(string extension, string progId, string description) {
			string exe = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;
			using (RegistryKey classes = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Classes")) {
				using (RegistryKey ext = classes.CreateSubKey("." + extension))
					ext.SetValue("", progId);
				using (RegistryKey type = classes.CreateSubKey(progId)) {
					type.SetValue("", description);
					using (RegistryKey command = type.CreateSubKey(@"shell\open\command"))
						command.SetValue("", "\"" + exe + "\" \"%1\"");
				}
			}
		}

		/// <summary>Where the TorbeTra program appName is installed (its ApplicationPath setting), or null.</summary>
		public static IUrl GetTorbeTraApplicationPath(string appName) {
			foreach (RegistryKey root in new[] { Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine }) {
				using (RegistryKey key = root.OpenSubKey(CompanyKey + "\\" + appName)) {
					object path = key == null ? null : key.GetValue("ApplicationPath");
					if (path != null)
						return new Url(path.ToString());
				}
			}
			return null;
		}

		static string ToKeyPath(string path) {
			return path.Replace('/', '\\');
		}

		object Read(string path) {
			if (mRootKey == null)
				return null;
			int slash = path.LastIndexOf('/');
			if (slash < 0)
				return mRootKey.GetValue(path);
			using (RegistryKey key = mRootKey.OpenSubKey(ToKeyPath(path.Substring(0, slash))))
				return key == null ? null : key.GetValue(path.Substring(slash + 1));
		}

		void Write(string path, object value) {
			int slash = path.LastIndexOf('/');
			RegistryKey key = slash < 0 ? mRootKey : mRootKey.CreateSubKey(ToKeyPath(path.Substring(0, slash)));
			string name = path.Substring(slash + 1);
			if (value == null)
				key.DeleteValue(name, false);
			else
				key.SetValue(name, value);
			key.Flush();
			if (key != mRootKey)
				key.Close();
		}

		static byte[] mKeyAndIV;

		static SymmetricAlgorithm NewCipher() {
			if (mKeyAndIV == null)
				using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(Environment.UserName + "@" + Environment.MachineName, mSalt, 1000))
					mKeyAndIV = key.GetBytes(48);
			Rijndael cipher = Rijndael.Create();
			cipher.Key = mKeyAndIV.Take(32).ToArray();
			cipher.IV = mKeyAndIV.Skip(32).ToArray();
			return cipher;
		}

		static string Protect(string s) {
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			using (SymmetricAlgorithm cipher = NewCipher())
			using (ICryptoTransform t = cipher.CreateEncryptor())
				return Convert.ToBase64String(t.TransformFinalBlock(bytes, 0, bytes.Length));
		}

		/// <summary>The decrypted text, or null when s was not encrypted by this user.</summary>
		static string Unprotect(string s) {
			try {
				byte[] bytes = Convert.FromBase64String(s);
				using (SymmetricAlgorithm cipher = NewCipher())
				using (ICryptoTransform t = cipher.CreateDecryptor())
					return Encoding.UTF8.GetString(t.TransformFinalBlock(bytes, 0, bytes.Length));
			} catch (Exception e) when (e is FormatException || e is CryptographicException) {
				return null;
			}
		}

		#endregion
	}
}
