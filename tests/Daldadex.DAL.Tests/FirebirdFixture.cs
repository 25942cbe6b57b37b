using System;
using System.IO;
using Daldadex.Common.Entity;
using FirebirdSql.Data.FirebirdClient;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Tool.hbm2ddl;

namespace Daldadex.DAL.Tests
{
    /// <summary>
    /// A fresh embedded Firebird database for each test, with the schema made from the library's mappings.
    /// </summary>
    public class FirebirdFixture : IDisposable
    {
        private readonly string connectionString;
        public ISessionFactory Factory { get; }

        public FirebirdFixture()
        {
            string file = Path.Combine(Path.GetTempPath(), "daldadex-test-" + Guid.NewGuid().ToString("N") + ".fdb");
            connectionString = "ServerType=Embedded;ClientLibrary=libfbclient.so.2;User=SYSDBA;Charset=UTF8;Database=" + file;
            FbConnection.CreateDatabase(connectionString, overwrite: true);
            var cfg = new Configuration().DataBaseIntegration(db =>
            {
                db.Dialect<FirebirdDialect>();
                db.Driver<FirebirdClientDriver>();
                db.ConnectionString = connectionString;
            }).AddAssembly(typeof(DM_TaiKhoan).Assembly)
              .SetProperty(NHibernate.Cfg.Environment.QueryDefaultCastScale, "0");
            new SchemaExport(cfg).Create(false, true);
            Factory = cfg.BuildSessionFactory();
        }

        public void Dispose()
        {
            Factory.Dispose();
            FbConnection.ClearAllPools();
            FbConnection.DropDatabase(connectionString);
        }
    }

    /// <summary>
    /// Hands each test a session and a stateless session on its own database, as a caller of the library does.
    /// </summary>
    public abstract class DaoTest : IDisposable
    {
        private readonly FirebirdFixture fixture = new FirebirdFixture();
        protected readonly ISession Session;
        protected readonly IStatelessSession Stateless;

        protected DaoTest()
        {
            Session = fixture.Factory.OpenSession();
            Stateless = fixture.Factory.OpenStatelessSession();
        }

        protected static DM_TaiKhoan TaiKhoan(string ma, string maAo = null)
        {
            return new DM_TaiKhoan { IDTaiKhoan = Guid.NewGuid(), Ma = ma, MaAo = maAo ?? ma, Ten = "TK " + ma };
        }

        public void Dispose()
        {
            Session.Dispose();
            Stateless.Dispose();
            fixture.Dispose();
        }
    }
}
