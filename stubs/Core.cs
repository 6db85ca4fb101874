// A stand-in of the Welririx platform: its result type, the user's data provider and the SQL
// service, holding only what the tax account applet calls.
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Welririx.Core
{
	/// <summary>
	/// The outcome of a platform call; a failure carries its message.
	/// </summary>
	public class Result
	{
		public static readonly Result Success = new Result(null);

		public Result(string message)
		{
			Message = message;
		}

		public string Message { get; private set; }

		public bool IsSuccess
		{
			get { return Message == null; }
		}
	}
}

namespace Welririx.Core.Business
{
	/// <summary>
	/// The signed-in user.
	/// </summary>
	public class UserInfo
	{
		/// <summary>
		/// The name of the user's connection string in the application's configuration.
		/// </summary>
		public string UsersDefaultProvider { get; set; }
	}
}

namespace Welririx.Core.Data
{
	public static class DataServices
	{
		/// <summary>
		/// Runs the SQL on the provider's PostgreSQL database and fills a DataSet with what it
		/// returns; an exception becomes a failing result.
		/// </summary>
		public static Result ExecSQL(string provider, string sql, IDataParameter[] parameters, out DataSet ds)
		{
			ds = new DataSet();
			try
			{
				using (NpgsqlConnection conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings[provider].ConnectionString))
				using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
				{
					new NpgsqlDataAdapter(cmd).Fill(ds);
				}
				return Result.Success;
			}
			catch (Exception e)
			{
				return new Result(e.Message);
			}
		}
	}
}
