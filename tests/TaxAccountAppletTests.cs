/*
 * Integration tests that put billing rows into the PostgreSQL database named in src/web.config,
 * run the example host under mono for the address or contact tab, and check the HTML it prints.
 * The constructor opens a connection from the first add element's connection string, Insert writes
 * rows through it, and Dispose deletes the whole test key range, so rows do not carry over into
 * later tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Npgsql;
using Xunit;

namespace Welririx.Billing.TaxAccount.Tests
{
	/// <summary>
	/// Runs each tab through the example host on rows of keys 910000 to 910099, which the tests
	/// insert and remove again.
	/// </summary>
	public class TaxAccountAppletTests : IDisposable
	{
		/// <summary>
		/// Four folders up from the test binaries is the folder holding src/web.config and
		/// src/bin/Example.exe.
		/// </summary>
		private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
		private NpgsqlConnection conn;

		public TaxAccountAppletTests()
		{
			string connectionString = XDocument.Load(Path.Combine(Root, "src/web.config")).Descendants("add").First().Attribute("connectionString").Value;
			conn = new NpgsqlConnection(connectionString);
			conn.Open();
		}

		public void Dispose()
		{
			// This runs before the connection is disposed, so it still has an open connection, and
			// it removes rows left by a failed assertion as well.
			Execute("DELETE FROM WELRIRIX.ADDRBLNG WHERE ADDRKEY BETWEEN 910000 AND 910099");
			conn.Dispose();
		}

		private void Execute(string sql, params object[] values)
		{
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
			{
				for (int i = 0; i < values.Length; i++)
				{
					// Names p0, p1 and so on follow each value's position, matching the @p0 to @p3
					// placeholders in Insert.
					cmd.Parameters.AddWithValue("p" + i, values[i]);
				}
				cmd.ExecuteNonQuery();
			}
		}

		private void Insert(string acctType, int addrKey, int contactKey, decimal currentBal)
		{
			Execute("INSERT INTO WELRIRIX.ADDRBLNG (ACCTTYPE, ADDRKEY, CONTACTKEY, CURRENTBAL) VALUES (@p0, @p1, @p2, @p3)",
				acctType, addrKey, contactKey, currentBal);
		}

		private static string Run(string args)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(Root, "src/bin/Example.exe") + " " + args);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process process = Process.Start(start))
			{
				// Reading all output before WaitForExit keeps a full stdout pipe from stalling the
				// child process.
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		[Fact]
		public void AddressTabShowsOnlyTheTaxRowOfThatAddress()
		{
			Insert("WATER", 910001, 910011, 777.77m);
			Insert("TAX", 910001, 910011, 1234.5m);
			Insert("TAX", 910002, 910012, 555.55m);

			string html = Run("addr 910001");

			Assert.Contains("$1,234.50", html);
			Assert.Matches(new Regex(@"Dispute</TD>\s*<TD[^>]*></TD>"), html);
			Assert.DoesNotContain("777.77", html);
			Assert.DoesNotContain("555.55", html);
		}

		[Fact]
		public void ContactTabShowsTheTaxRowOfThatContact()
		{
			Insert("TAX", 910003, 910013, 42.1m);

			Assert.Contains("$42.10", Run("contact 910013"));
		}

		[Theory]
		[InlineData("addr", "address")]
		[InlineData("contact", "contact")]
		public void KeyWithNoTaxRowGivesTheNotice(string tab, string noun)
		{
			// Key 910004 is both the address and the contact of a WATER row only, so the TAX query
			// finds nothing for either tab.
			Insert("WATER", 910004, 910004, 1m);

			Assert.Contains("<BODY>There is no Tax Account information for this " + noun + ".</BODY>", Run(tab + " 910004"));
		}

		[Theory]
		[InlineData("addr")]
		[InlineData("contact 1")]
		public void NoKeyOrKeyOfOneGivesNeitherTableNorNotice(string args)
		{
			// Trim drops whitespace, so the host may print only blank lines here.
			Assert.Equal("", Run(args).Trim());
		}
	}
}
