/*
 * Exercises the security library end to end: encryption with explicit and configured keys,
 * registration records written to XML and read back, credential XML parsed into users, domains,
 * roles and controls, the tree view built from that XML, evidence about the running application,
 * and per-user settings. Tests that need their own configuration file or evidence pass a static
 * callback to RunInDomain, which runs it in a fresh application domain. The callback hands its
 * answer back by storing it as domain data under "result". Credentials loads the shared credential
 * XML from this assembly's resources, and both the parsing test and the viewer test use it.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Policy;
using System.Windows.Forms;
using System.Xml;
using DortaRio.Configuration;
using DortaRio.Diagnostics;
using DortaRio.Security;
using Xunit;

namespace DortaRio.Tests
{
	public class SecurityTests
	{
		/// <summary>
		/// Sets AssemblyHelper.CurrentAssembly first so the resource name is looked up in this test
		/// assembly; the parsing test and the viewer test both read the document it returns.
		/// </summary>
		internal static XmlDocument Credentials()
		{
			AssemblyHelper.CurrentAssembly = typeof(SecurityTests).Assembly;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(AssemblyHelper.GetStringResource("DortaRio.Tests.Credentials.xml"));
			return doc;
		}

		[Fact]
		public void EncryptorRoundTripsAndCutsKeysTo16()
		{
			string secret = Encryptor.Encrypt("0123456789abcdef", "fedcba9876543210", "some text");
			Assert.Equal("some text", Encryptor.Decrypt("0123456789abcdef", "fedcba9876543210", secret));
			// Both keys carry extra characters but share their first 16 with the call above, so
			// equal cipher text shows only those 16 are used.
			Assert.Equal(secret, Encryptor.Encrypt("0123456789abcdefXYZ", "fedcba9876543210-more", "some text"));
			// The two-argument forms take no key and are expected to throw a SecurityException in
			// this domain; the configured-key case below shows them working once
			// security.encryption.privatekey is set.
			Assert.Throws<SecurityException>(() => Encryptor.Encrypt("iv", "some text"));
			Assert.Throws<SecurityException>(() => Encryptor.Decrypt("iv", secret));

			// The configured key is the same one the explicit calls use, so text encrypted with
			// the configured key must decrypt with the explicit one.
			string configuration = DiagnosticsTests.NewFolder() + "app.config";
			File.WriteAllText(configuration, "<configuration><appSettings><add key='security.encryption.privatekey' value='0123456789abcdef'/></appSettings></configuration>");
			Assert.Equal("some text", RunInDomain(null, configuration, DecryptWithConfiguredKey));
		}

		/// <summary>
		/// Runs inside the new domain: encrypts with the key from that domain's configuration file,
		/// decrypts with the same key given explicitly, and stores the plain text as "result". It
		/// stays static because the delegate is run in another domain.
		/// </summary>
		private static void DecryptWithConfiguredKey()
		{
			string secret = Encryptor.Encrypt("fedcba9876543210", "some text");
			AppDomain.CurrentDomain.SetData("result", Encryptor.Decrypt("0123456789abcdef", "fedcba9876543210", secret));
		}

		/// <summary>
		/// Runs the callback in a new application domain with the evidence and configuration file
		/// given; gives back what it stored as "result".
		/// </summary>
		private static object RunInDomain(Evidence evidence, string configurationFile, CrossAppDomainDelegate callback)
		{
			// Starts from the current domain's setup and swaps in a configuration file only when
			// one is given.
			AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
			if (configurationFile != null)
				setup.ConfigurationFile = configurationFile;
			AppDomain domain = AppDomain.CreateDomain("Test", evidence, setup);
			try
			{
				// The result has to be read before the domain is unloaded; the finally unloads the
				// domain even when the callback throws.
				domain.DoCallBack(callback);
				return domain.GetData("result");
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		/// <summary>
		/// Fills every field the XML round trip compares, with activation and registration on
		/// different dates so a swap between them would show.
		/// </summary>
		private static Registration NewRegistration()
		{
			Registration registration = new Registration();
			registration.UserMailName = "jane@example.com";
			registration.MajorVersion = "1";
			registration.MinorVersion = "2";
			registration.RevisionVersion = "3";
			registration.BuildVersion = "4";
			registration.OutlookVersion = "11";
			registration.Activated = true;
			registration.ActivationDate = new DateTime(2026, 3, 5, 14, 7, 9);
			registration.Registered = true;
			registration.RegistrationDate = new DateTime(2026, 4, 6, 9, 8, 7);
			registration.RegistrationKey = "KEY-1";
			return registration;
		}

		[Fact]
		public void RegistrationIsReadBackFromItsXml()
		{
			Registration written = NewRegistration();
			// KeyValue is compared with the written record's value rather than a literal, since
			// this code never sets it.
			Registration read = new Registration(written.GetXml());
			Assert.Equal(new object[] { "jane@example.com", "1", "2", "3", "4", "11", true, new DateTime(2026, 3, 5, 14, 7, 9), true, new DateTime(2026, 4, 6, 9, 8, 7), "KEY-1", written.KeyValue },
				new object[] { read.UserMailName, read.MajorVersion, read.MinorVersion, read.RevisionVersion, read.BuildVersion, read.OutlookVersion, read.Activated, read.ActivationDate, read.Registered, read.RegistrationDate, read.RegistrationKey, read.KeyValue });
			// The trial is expected to expire 30 days after the activation date set in
			// NewRegistration.
			Assert.Equal(new DateTime(2026, 4, 4, 14, 7, 9), read.TrialExpiration);
		}

		[Fact]
		public void ChangedRegistrationIsRefusedAndLogged()
		{
			Logger.LogDirectory = DiagnosticsTests.NewFolder();
			// The Replace depends on GetXml writing this attribute as majorVersion='1' in single
			// quotes; if the format differs, nothing changes and the constructor would accept the
			// text.
			string xml = NewRegistration().GetXml().Replace("majorVersion='1'", "majorVersion='9'");
			Assert.Throws<ApplicationException>(() => new Registration(xml));
			// A fresh log folder lets the test expect exactly one EX_*.AppException file, written
			// when the changed record is refused.
			Assert.Single(Directory.GetFiles(Logger.LogDirectory, "EX_*.AppException"));
		}

		[Fact]
		public void RegistrationExpiresAfterTheTrial()
		{
			Registration registration = NewRegistration();
			// Activating now falls within the trial, while 31 days back is one day past the 30-day
			// span, so that record counts as expired.
			registration.ActivationDate = DateTime.Now;
			Assert.False(registration.Expired);
			registration.ActivationDate = DateTime.Now.AddDays(-31);
			Assert.True(registration.Expired);
		}

		[Fact]
		public void CredentialsAreRead()
		{
			SecurityCredential credential = new SecurityCredential(Credentials().DocumentElement);
			// Records come back in document order, which the indexed lookup below depends on.
			UserSecurityRecord[] records = credential.UserSecurityRecords.Cast<UserSecurityRecord>().ToArray();
			Assert.Equal(new[] { "jane", "john" }, records.Select(record => record.UserName));
			UserSecurityRecord jane = records[0];

			// Find returns null for a domain the user lacks rather than throwing; IsInRole is
			// asked across all of the user's domains at once.
			SecurityDomain sales = jane.SecurityDomains.Find("Sales");
			Assert.Null(jane.SecurityDomains.Find("Support"));
			Assert.True(jane.SecurityDomains.IsInRole("Clerk"));
			Assert.False(jane.SecurityDomains.IsInRole("Agent"));
			Assert.Equal("Manager", sales.Roles.Find("Manager").RoleName);
			Assert.Equal("Enabled", sales.SecurityControls.Find("btnApprove").Access);
		}

		/// <summary>
		/// Each case drops one required attribute at a different depth, and the exception message
		/// must match word for word.
		/// </summary>
		[Theory]
		[InlineData("<UserRecord/>", "User Security Record was missing a user name")]
		[InlineData("<UserRecord name='u'><SecurityDomains><SecurityDomain/></SecurityDomains></UserRecord>", "Security Domain was missing a domain name")]
		[InlineData("<UserRecord name='u'><SecurityDomains><SecurityDomain name='d'><SecurityRoles><SecurityRole/></SecurityRoles></SecurityDomain></SecurityDomains></UserRecord>", "Security Role was missing a role name")]
		[InlineData("<UserRecord name='u'><SecurityDomains><SecurityDomain name='d'><SecurityControls><SecurityControl access='a'/></SecurityControls></SecurityDomain></SecurityDomains></UserRecord>", "Security Control was missing a control name")]
		[InlineData("<UserRecord name='u'><SecurityDomains><SecurityDomain name='d'><SecurityControls><SecurityControl name='c'/></SecurityControls></SecurityDomain></SecurityDomains></UserRecord>", "Security Control was missing an access level")]
		public void CredentialsWithoutANameAreRefused(string record, string message)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Credentials>" + record + "</Credentials>");
			// The constructor gets the whole document here, while the reading test above passes
			// its DocumentElement.
			Assert.Equal(message, Assert.Throws<ApplicationException>(() => new SecurityCredential(doc)).Message);
		}

		[Fact]
		public void CredentialViewerShowsTheTree()
		{
			using (Form form = new Form())
			{
				CredentialViewer viewer = new CredentialViewer();
				form.Controls.Add(viewer);
				// Expected shape: one root with the given caption, a Users node, one node per
				// user, then Domains and each domain, each domain holding a Roles list and a
				// Controls list. Each control node holds its access level as a child.
				viewer.Populate(Credentials(), "Company");

				TreeNode root = viewer.CredentialsTree.Nodes.Cast<TreeNode>().Single();
				Assert.Equal("Company", root.Text);
				TreeNode users = root.Nodes.Cast<TreeNode>().Single();
				Assert.Equal("Users", users.Text);
				Assert.Equal(new[] { "jane", "john" }, new[] { users.Nodes[0].Text, users.Nodes[1].Text });
				TreeNode sales = users.Nodes[0].Nodes[0].Nodes[0];
				Assert.Equal("Domains/Sales", users.Nodes[0].Nodes[0].Text + "/" + sales.Text);
				Assert.Equal("Roles: Manager Clerk", sales.Nodes[0].Text + ": " + sales.Nodes[0].Nodes[0].Text + " " + sales.Nodes[0].Nodes[1].Text);
				Assert.Equal("Controls: btnApprove Enabled", sales.Nodes[1].Text + ": " + sales.Nodes[1].Nodes[0].Text + " " + sales.Nodes[1].Nodes[0].Nodes[0].Text);
				// The root's Tag is the same object the viewer exposes as CredentialReference.
				Assert.Same(viewer.CredentialReference, root.Tag);
			}
		}

		[Fact]
		public void ApplicationEvidenceNamesTheRunningApplication()
		{
			ApplicationEvidence evidence = new ApplicationEvidence();
			Assert.Equal("MyComputer", evidence.Zone);
			Assert.StartsWith("file://", evidence.Url);

			// Evidence with only a zone and a URL; in that domain the name comes back empty and
			// the version as 0.0.0.0.
			Evidence plain = new Evidence(new EvidenceBase[] { new Zone(SecurityZone.Internet), new Url("http://localhost/app") }, null);
			Assert.Equal("Internet|http://localhost/app||0.0.0.0", RunInDomain(plain, null, ReadEvidence));
		}

		private static void ReadEvidence()
		{
			ApplicationEvidence evidence = new ApplicationEvidence();
			AppDomain.CurrentDomain.SetData("result", string.Join("|", evidence.Zone, evidence.Url, evidence.AppName, evidence.AppVersion));
		}

		[Fact]
		public void UserSettingsAreKept()
		{
			// A key that was never written reads back as an empty string, not null.
			Assert.Equal(string.Empty, UserSettings.GetUserSettings().ReadSetting("DortaRioTests.NeverWritten"));
			// A fresh value on each run means a match can only come from this write, not from
			// settings left by an earlier run.
			string value = Guid.NewGuid().ToString("N");
			UserSettings.GetUserSettings().WriteSetting("DortaRioTests.Kept", value);
			Assert.Equal(value, UserSettings.GetUserSettings().ReadSetting("DortaRioTests.Kept"));
		}
	}
}
