/*
 * Builds a new embedded Firebird database file for each test and creates its schema from the
 * NHibernate mappings in the entity assembly. DaoTest owns one such fixture per instance. Its
 * constructor opens a regular session and a stateless session on the fixture's factory, and the
 * test DAOs are built from both. The static helpers return unsaved entities with fresh keys, and
 * Nhom also saves a group and its type. Dispose closes both sessions first, then disposes the
 * factory, clears the pools and drops the database file.
 */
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
        /// <summary>
        /// Kept so that Dispose can drop the same database it created.
        /// </summary>
        private readonly string connectionString;
        public ISessionFactory Factory { get; }

        public FirebirdFixture()
        {
            // A new GUID in the file name keeps parallel test databases apart in the temp folder.
            string file = Path.Combine(Path.GetTempPath(), "daldadex-test-" + Guid.NewGuid().ToString("N") + ".fdb");
            connectionString = "ServerType=Embedded;ClientLibrary=libfbclient.so.2;User=SYSDBA;Charset=UTF8;Database=" + file;
            // overwrite replaces any file already at that path.
            FbConnection.CreateDatabase(connectionString, overwrite: true);
            var cfg = new Configuration().DataBaseIntegration(db =>
            {
                db.Dialect<FirebirdDialect>();
                db.Driver<FirebirdClientDriver>();
                db.ConnectionString = connectionString;
            }).AddAssembly(typeof(DM_TaiKhoan).Assembly)
              .SetProperty(NHibernate.Cfg.Environment.QueryDefaultCastScale, "0");
            // Create(false, true) skips printing the DDL script and runs it against the new
            // database.
            new SchemaExport(cfg).Create(false, true);
            Factory = cfg.BuildSessionFactory();
        }

        public void Dispose()
        {
            // The factory and the pooled connections must release the file before DropDatabase can
            // delete it.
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
        /// <summary>
        /// A field initializer, so each test class instance gets its own database before the
        /// constructor opens any session.
        /// </summary>
        private readonly FirebirdFixture fixture = new FirebirdFixture();
        protected readonly ISession Session;
        protected readonly IStatelessSession Stateless;

        protected DaoTest()
        {
            Session = fixture.Factory.OpenSession();
            Stateless = fixture.Factory.OpenStatelessSession();
        }

        /// <summary>Saves the rows a test starts from, in one transaction.</summary>
        protected void Save(params object[] entities)
        {
            using (var tx = Session.BeginTransaction())
            {
                foreach (object entity in entities)
                    Session.Save(entity);
                tx.Commit();
            }
        }

        protected static DM_TaiKhoan TaiKhoan(string ma, string maAo = null)
        {
            // MaAo falls back to the code, so TaiKhoan("131") has MaAo "131".
            return new DM_TaiKhoan { IDTaiKhoan = Guid.NewGuid(), Ma = ma, MaAo = maAo ?? ma, Ten = "TK " + ma };
        }

        /// <summary>A saved detail group of a group type "T" + typeID.</summary>
        protected DMS_NhomChiTiet Nhom(string ma, int typeID = 1, int stt = 0)
        {
            // Reuses type "T" + typeID when it is already stored, so two calls with typeID 1 share
            // "T1" instead of inserting it twice.
            var type = Session.Get<DMS_NhomType>("T" + typeID) ?? new DMS_NhomType { ID = "T" + typeID, TypeID = typeID };
            var nhom = new DMS_NhomChiTiet { ID = Guid.NewGuid(), Ma = ma, MaAo = ma, STT = stt, DMS_NhomType = type };
            Save(type, nhom);
            return nhom;
        }

        protected static DM_ChiTiet ChiTiet(DMS_NhomChiTiet nhom, string ma, string maAo = null, Guid cha = default)
        {
            // Not saved. A default cha leaves Cha as Guid.Empty, a detail with no parent.
            return new DM_ChiTiet { ID = Guid.NewGuid(), Ma = ma, MaAo = maAo ?? ma, Cha = cha, IDNhom = nhom.ID };
        }

        protected static TB_ChungTu ChungTu(DM_LoaiChungTu loai, string so, DateTime ngay, string flag = "PS")
        {
            // Posting and voucher dates are both set to ngay.
            return new TB_ChungTu { IDChungTu = Guid.NewGuid(), DM_LoaiChungTu = loai, SoChungTu = so, Flag = flag, NgayGhiSo = ngay, NgayChungTu = ngay };
        }

        protected static TB_DinhKhoan DinhKhoan(TB_ChungTu ct, DM_TaiKhoan tk, decimal soTien, int heSo)
        {
            // heSo is expected as 1 for a debit entry and -1 for a credit entry, as the tests pass
            // it.
            return new TB_DinhKhoan { IDDinhKhoan = Guid.NewGuid(), TB_ChungTu = ct, DM_TaiKhoan = tk, SoTien = soTien, HeSo = heSo, Flag = "PS" };
        }

        public void Dispose()
        {
            // Sessions are closed before the fixture drops their database.
            Session.Dispose();
            Stateless.Dispose();
            fixture.Dispose();
        }
    }
}
