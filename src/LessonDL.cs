using Dapper;
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.DL.Interfaces;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;

namespace DRAMEVIA.DL
{
    public class LessonDL : BaseDL<Lesson>, ILessonDL
    {
        /// <summary>
        /// Lấy tất cả câu hỏi theo lessonId
        /// </summary>
        /// <param name="lessonId">Id bài học</param>
        /// <returns></returns>
        public IEnumerable<Question> GetAllQuestionByLessonId(int lessonId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Query<Question>("SELECT * FROM question WHERE lesson_id = @lessonId", new { lessonId });
        }

        /// <summary>
        /// Lấy tất cả câu hỏi theo topicId
        /// </summary>
        /// <param name="topicId">Id chủ đề</param>
        /// <param name="lessonName">số thứ tự bài học trong chủ đề</param>
        /// <returns></returns>
        public IEnumerable<Question> GetAllQuestionByTopicId(int topicId, int lessonName)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "SELECT q.* FROM question q INNER JOIN lesson l ON q.lesson_id = l.id "
                + "WHERE l.topic_id = @topicId AND l.name = @lessonName";
            return _dbConnection.Query<Question>(sqlQuery, new { topicId, lessonName });
        }

        /// <summary>
        /// Thêm mới user_learned_word; từ đã học được cập nhật last_time
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <param name="lessonId">Id bài học</param>
        /// <returns>Số dòng được ghi</returns>
        public int InsertLearnWords(Guid userId, int lessonId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "INSERT INTO learned_word (user_id, word_id, last_time) SELECT @userId, w.id, NOW() FROM word w "
                + "WHERE w.lesson_id = @lessonId ON DUPLICATE KEY UPDATE last_time = NOW()";
            return _dbConnection.Execute(sqlQuery, new { userId, lessonId });
        }
    }
}
