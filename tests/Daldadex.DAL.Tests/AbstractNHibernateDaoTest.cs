/*
 * Runs the generic DAO operations through DMS_TinhChatTaiKhoanDao against the session of DaoTest.
 * The test saves two rows, then reads them back by id, criteria and example, updates a detached
 * copy and deletes by entity and by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldadex.Common.Entity;
using NHibernate;
using NHibernate.Criterion;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class AbstractNHibernateDaoTest : DaoTest
    {
        [Fact]
        public void SavesFindsUpdatesAndDeletes()
        {
            var dao = new DMS_TinhChatTaiKhoanDao(Session, Stateless);
            var vatTu = new DMS_TinhChatTaiKhoan { ID = Guid.NewGuid(), Ma = "IsVatTu", STT = 1 };
            var hangHoa = new DMS_TinhChatTaiKhoan { ID = Guid.NewGuid(), Ma = "IsHangHoa", STT = 2 };
            dao.Save(vatTu, true);
            dao.Save(hangHoa);
            Session.Flush();

            // After the flush, GetById returns the very instance already held by the session, so
            // Assert.Same holds rather than a mere value match.
            Assert.Same(vatTu, dao.GetById(vatTu.ID, false));
            using (var tx = Session.BeginTransaction())
            {
                // The true flag is exercised inside a transaction that is committed, and the
                // cached instance is still expected.
                Assert.Same(hangHoa, dao.GetById(hangHoa.ID, true));
                tx.Commit();
            }
            Assert.Equal(2, dao.GetAll().Count);
            Assert.Equal(new[] { "IsHangHoa", "IsVatTu" }, dao.GetALLStateless().Select(t => t.Ma).OrderBy(m => m));
            Assert.Same(hangHoa, dao.GetByCriteria(Restrictions.Eq("Ma", "IsHangHoa")).Single());
            Assert.Same(vatTu, dao.GetByExample(new DMS_TinhChatTaiKhoan { Ma = "IsVatTu", STT = 1 }).Single());
            // The example has Ma "x" and STT 2, so it matches hangHoa only because the excluded
            // property Ma is ignored.
            Assert.Same(hangHoa, dao.GetUniqueByExample(new DMS_TinhChatTaiKhoan { Ma = "x", STT = 2 }, "Ma"));
            // When no row matches, the expected result is null rather than an exception.
            Assert.Null(dao.GetUniqueByExample(new DMS_TinhChatTaiKhoan { Ma = "x", STT = 3 }));
            // The empty example, with STT excluded, matches both rows, so the unique lookup is
            // expected to throw.
            Assert.Throws<NonUniqueResultException>(() => dao.GetUniqueByExample(new DMS_TinhChatTaiKhoan(), "STT"));

            // The session is cleared first so that the new object with vatTu's ID does not clash
            // with the cached instance. The second Clear makes the criteria query read STT 5 from
            // the database.
            Session.Clear();
            dao.SaveOrUpdate(new DMS_TinhChatTaiKhoan { ID = vatTu.ID, Ma = "IsVatTu", STT = 5 });
            Session.Flush();
            Session.Clear();
            Assert.Equal(5, dao.GetByCriteria(Restrictions.Eq("Ma", "IsVatTu")).Single().STT);

            dao.Delete(dao.GetById(vatTu.ID, false), true);
            dao.Delete(hangHoa.ID);
            Session.Flush();
            Assert.Empty(dao.GetAll());
            // Save with false still writes the row once the session is flushed.
            dao.Save(new DMS_TinhChatTaiKhoan { ID = Guid.NewGuid(), Ma = "IsTaiSan" }, false);
            Session.Flush();
            Assert.Single(dao.GetAll());
        }
    }
}
