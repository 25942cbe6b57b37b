// Ví dụ: phần việc của bên gọi thư viện. Đọc chuỗi kết nối, tạo cơ sở dữ liệu Firebird và lược đồ từ ánh xạ,
// mở phiên NHibernate rồi ghi một chứng từ thu tiền qua các DAO và in số dư tài khoản.
using System;
using System.Collections.Generic;
using System.IO;
using Daldadex.Common.Entity;
using Daldadex.DAL;
using FirebirdSql.Data.FirebirdClient;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Tool.hbm2ddl;

string connectionString = System.Environment.GetEnvironmentVariable("DALDADEX_CONNECTION")
    ?? "ServerType=Embedded;ClientLibrary=libfbclient.so.2;User=SYSDBA;Charset=UTF8;Database="
       + Path.Combine(Directory.CreateTempSubdirectory("daldadex-").FullName, "daldadex.fdb");
FbConnection.CreateDatabase(connectionString);

var cfg = new Configuration().DataBaseIntegration(db =>
{
    db.Dialect<FirebirdDialect>();
    db.Driver<FirebirdClientDriver>();
    db.ConnectionString = connectionString;
}).AddAssembly(typeof(DM_TaiKhoan).Assembly)
    // Firebird chỉ có 18 chữ số: phép ép kiểu sang DECIMAL trong LINQ (như SoTien * HeSo) giữ 0 chữ số lẻ để không tràn.
    .SetProperty(NHibernate.Cfg.Environment.QueryDefaultCastScale, "0");
new SchemaExport(cfg).Create(false, true);

using var factory = cfg.BuildSessionFactory();
using var session = factory.OpenSession();
using var stateless = factory.OpenStatelessSession();

var taiKhoanDao = new DM_TaiKhoanDao(session, stateless);
var tienMat = new DM_TaiKhoan { IDTaiKhoan = Guid.NewGuid(), Ma = "111", MaAo = "111", Ten = "Tiền mặt" };
var doanhThu = new DM_TaiKhoan { IDTaiKhoan = Guid.NewGuid(), Ma = "511", MaAo = "511", Ten = "Doanh thu bán hàng" };
taiKhoanDao.SaveAll(new List<DM_TaiKhoan> { tienMat, doanhThu });

var phieuThu = new DM_LoaiChungTu { ID = Guid.NewGuid(), Ma = "PT", IsView = true, STT = 1 };
new DM_LoaiChungTuDao(session, stateless).SaveRow(phieuThu);

var ngay = new DateTime(2026, 12, 10);
var chungTuDao = new TB_ChungTuDao(session, stateless);
var chungTu = new TB_ChungTu
{
    IDChungTu = Guid.NewGuid(), DM_LoaiChungTu = phieuThu, SoChungTu = "PT0001", Flag = "PS",
    NgayChungTu = ngay, NgayGhiSo = ngay, HoTen = "Nguyễn Văn An", DiaChi = "Hà Nội"
};
chungTuDao.SaveChungTu(chungTu);
new TB_DinhKhoanDao(session, stateless).SaveAll(new List<TB_DinhKhoan>
{
    new TB_DinhKhoan { IDDinhKhoan = Guid.NewGuid(), TB_ChungTu = chungTu, DM_TaiKhoan = tienMat, SoTien = 5000000, HeSo = 1, Flag = "PS" },
    new TB_DinhKhoan { IDDinhKhoan = Guid.NewGuid(), TB_ChungTu = chungTu, DM_TaiKhoan = doanhThu, SoTien = 5000000, HeSo = -1, Flag = "PS" }
});

foreach (var tk in taiKhoanDao.GetAllAccount())
    Console.WriteLine($"Số dư {tk.Ma} {tk.Ten}: {chungTuDao.SoDuTK(tk):N0}");
foreach (var ct in chungTuDao.ListBy(phieuThu, ngay.Year))
    Console.WriteLine($"Chứng từ {ct.SoChungTu} ngày {ct.NgayGhiSo:dd/MM/yyyy}: {ct.HoTen}, {ct.DiaChi}");
