/*
 * Tests the admin page's product tables against a fresh copy of the repository's
 * PictureInfomation.db. xUnit builds a new instance for each test, so inserts and deletes in one
 * test never reach another. The first test adds one slave row and one master row, reads them back
 * by column position and deletes them. The second drives AdminVM against the database beside the
 * test binaries. The third checks what failing statements return.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using ZaldeVia.Common;
using ZaldeVia.Models;
using ZaldeVia.ViewModel;

/// <summary>
/// The admin page's products, through AdminVM's own statements on a copy of the shipped database.
/// </summary>
public class AdminProductTests
{
    /// <summary>
    /// The Guid gives each instance its own file, so File.Copy in the constructor never meets an
    /// existing file.
    /// </summary>
    readonly string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

    public AdminProductTests()
    {
        File.Copy(Frames.Repo("src", "PictureInfomation.db"), db);
    }

    [Fact]
    public void ProductsAreAddedReadByColumnPositionAndDeleted()
    {
        ProductPicture slave = new ProductPicture { ProductNumber = "IOL-DI8", ProductPortNumber = 8, expand = 0, Configurable = 1, Exportable = 1, NonePinTwo = 0 };
        Assert.Equal(1, SqliteHelper.AddExecuteNonQuery(db,
            $"INSERT INTO [ProductPicture]([ProductNumber],[PictureData],[ProductPortNumber],[expand],[Configurable],[Exportable],[NonePinTwo]) VALUES(@ProductNumber,@PictureData,@ProductPortNumber,@expand,@Configurable,@Exportable,@NonePinTwo);",
            slave, new byte[] { 1, 2, 3 }));
        ProductPicture master = new ProductPicture { ProductNumber = "ZV-IOL8", IoLink = "1.1.0.0.0.0.0.0.", Input = "1.1.1.1.1.1.1.1.", output = "0.0.1.1.0.0.0.0." };
        Assert.Equal(1, SqliteHelper.MasAddExecuteNonQuery(db,
            $"INSERT INTO [MasterStation]([ProductNumber],[IoLink],[PictureData],[Input],[output]) VALUES(@ProductNumber,@IoLink,@PictureData,@Input,@output);",
            master, new byte[] { 4 }));

        object[] row = SqliteHelper.SqlTable(db, $"select * from ProductPicture").Rows[0].ItemArray;
        Assert.Equal("IOL-DI8", row[0].ToString());
        Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])row[1]);
        // The remaining columns are read by position, in the order the insert names them: port
        // number 8, expand 0, Configurable 1, Exportable 1, NonePinTwo 0.
        Assert.Equal("8 0 1 1 0", string.Join(" ", row[2], row[3], row[4], row[5], row[6]));
        object[] mas = SqliteHelper.SqlTable(db, $"select * from MasterStation").Rows[0].ItemArray;
        Assert.Equal("ZV-IOL8", mas[0].ToString());
        Assert.Equal("1.1.0.0.0.0.0.0.", mas[1].ToString());
        Assert.Equal(new byte[] { 4 }, (byte[])mas[2]);
        Assert.Equal("1.1.1.1.1.1.1.1.", mas[3].ToString());
        Assert.Equal("0.0.1.1.0.0.0.0.", mas[4].ToString());

        // Quotes in the number are doubled before it goes into the SQL text, and a count of 1
        // shows that exactly one row matched.
        Assert.Equal(1, SqliteHelper.ExecuteNonQuery(db, $"delete from [ProductPicture] where ProductNumber='{"IOL-DI8".Replace("'", "''")}'"));
        Assert.Equal(1, SqliteHelper.ExecuteNonQuery(db, $"delete from [MasterStation] where ProductNumber='{"ZV-IOL8".Replace("'", "''")}'"));
        // Both tables are empty after the deletes, so the shipped copy holds no rows in either
        // table.
        Assert.Empty(SqliteHelper.SqlTable(db, $"select * from ProductPicture").Rows);
        Assert.Empty(SqliteHelper.SqlTable(db, $"select * from MasterStation").Rows);
    }

    [Fact]
    public void ProductWithoutAPictureIsListedAndDeletedOnTheAdminPage()
    {
        // The admin page keeps its products in the database beside the program.
        File.Copy(Frames.Repo("src", "PictureInfomation.db"), Path.Combine(AppContext.BaseDirectory, "PictureInfomation.db"), true);
        // Setting ProductData adds the product to SlaveProductList with a null PictureData, since
        // none was given; setting ProductNumber to it removes it again.
        AdminVM admin = new AdminVM();
        admin.ProductData = new ProductPicture { ProductNumber = "NO-PICTURE", ProductPortNumber = 4 };
        Assert.Null(admin.SlaveProductList.Single(p => p.ProductNumber == "NO-PICTURE").PictureData);
        admin.ProductNumber = "NO-PICTURE";
        Assert.DoesNotContain(admin.SlaveProductList, p => p.ProductNumber == "NO-PICTURE");
    }

    [Fact]
    public void FailingStatementsGiveZeroAndNoTable()
    {
        // A statement on a table that does not exist gives 0 from ExecuteNonQuery and null from
        // SqlTable, not an exception.
        Assert.Equal(0, SqliteHelper.ExecuteNonQuery(db, "delete from [NoSuchTable]"));
        Assert.Null(SqliteHelper.SqlTable(db, "select * from NoSuchTable"));
    }
}
