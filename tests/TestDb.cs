using Dapper;
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.Common.Entitis.DomainEntities;
using DRAMEVIA.DL;
using MySqlConnector;
using System;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAMEVIA.DL.Tests
{
    // Dữ liệu cho các test trên cơ sở dữ liệu mà with-db.sh khởi động
    static class TestDb
    {
        public static int Exec(string sql, object param = null)
        {
            using var connection = new MySqlConnection(Environment.GetEnvironmentVariable("DRAMEVIA_CONNECTION_STRING"));
            return connection.Execute(sql, param);
        }

        // Đăng kí một người dùng mới và lấy lại qua đăng nhập
        public static User NewUser()
        {
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var userDL = new UserDL();
            Assert.True(userDL.RegisterUser(new ParamAuth { user_name = name, password = "pw", full_name = "Full " + name, email = name + "@mail.vn" }));
            return userDL.GetUserLogin(new ParamLogin { user_name = name, password = "pw" }).Single();
        }
    }
}
