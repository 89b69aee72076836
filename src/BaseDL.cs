using Dapper;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;

namespace DRAMEVIA.DL
{
    public class BaseDL<DRAMEVIAEntity> : IBaseDL<DRAMEVIAEntity>
    {
        protected string _connectionString = Environment.GetEnvironmentVariable("DRAMEVIA_CONNECTION_STRING")
            ?? "Server=localhost;Port=3306;Database=dramevia;User ID=root;Password=;";
        protected IDbConnection _dbConnection;
        // Tên bảng theo tên kiểu (user), khóa chính <bảng>_id
        private readonly string _tableName = typeof(DRAMEVIAEntity).Name.ToLower();

        /// <summary>
        /// Lấy tất cả object
        /// </summary>
        /// <returns>Danh sách object</returns>
        public IEnumerable<DRAMEVIAEntity> GetAll()
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Query<DRAMEVIAEntity>($"SELECT * FROM {_tableName}");
        }

        /// <summary>
        /// Lấy object theo id
        /// </summary>
        /// <param name="id">id object</param>
        /// <returns>object</returns>
        public DRAMEVIAEntity GetById(Guid id)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.QueryFirstOrDefault<DRAMEVIAEntity>($"SELECT * FROM {_tableName} WHERE {_tableName}_id = @id", new { id });
        }

        /// <summary>
        /// Thêm mới object qua Proc_Insert<Kiểu>
        /// </summary>
        /// <param name="entity">object cần thêm</param>
        /// <returns>Số dòng được thêm</returns>
        public int Insert(DRAMEVIAEntity entity)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Execute($"Proc_Insert{typeof(DRAMEVIAEntity).Name}", entity, commandType: CommandType.StoredProcedure);
        }

        /// <summary>
        /// Update object qua Proc_Update<Kiểu>
        /// </summary>
        /// <param name="entity">object cần update</param>
        /// <param name="id">id object</param>
        /// <returns>số dòng được update</returns>
        public int Update(DRAMEVIAEntity entity, Guid id)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            var dynamicParameters = new DynamicParameters(entity);
            dynamicParameters.Add($"{_tableName}_id", id);
            return _dbConnection.Execute($"Proc_Update{typeof(DRAMEVIAEntity).Name}", dynamicParameters, commandType: CommandType.StoredProcedure);
        }

        /// <summary>
        /// Xóa object
        /// </summary>
        /// <param name="id">id object</param>
        /// <returns>số dòng được xóa</returns>
        public int Delete(Guid id)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Execute($"DELETE FROM {_tableName} WHERE {_tableName}_id = @id", new { id });
        }
    }
}
