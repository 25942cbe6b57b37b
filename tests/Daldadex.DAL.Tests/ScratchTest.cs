using System;
using Daldadex.Common.Entity;
using Xunit;

namespace Daldadex.DAL.Tests
{
    public class ScratchTest : DaoTest
    {
        public ScratchTest(FirebirdFixture f) : base(f) { }

        [Fact]
        public void Works()
        {
            var dao = new DM_TaiKhoanDao(Session, Stateless);
            var tk = new DM_TaiKhoan { IDTaiKhoan = Guid.NewGuid(), Ma = "111", MaAo = "111", Ten = "Tiền mặt" };
            dao.saveRow(tk);
            Session.Clear();
            Assert.Equal("Tiền mặt", dao.GetDM_TaiKhoanTheoMa("111").Ten);
        }
    }
}
