using Dapper;
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.DL.Interfaces;
using MySqlConnector;
using System.Collections.Generic;
using System.Data;

namespace DRAMEVIA.DL
{
    public class TopicDL : BaseDL<Topic>, ITopicDL
    {
        /// <summary>
        /// Lấy tất cả chủ đề
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Topic> GetAllTopics()
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Query<Topic>("SELECT * FROM topic");
        }
    }
}
