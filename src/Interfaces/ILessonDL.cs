using DRAMEVIA.Common.Entitis;
using DRAMEVIA.Common.Entitis.DomainEntities;
using System;
using System.Collections.Generic;

namespace DRAMEVIA.DL.Interfaces
{
    /// <summary>
    /// Lesson data access. Questions can be fetched by lesson or by topic, and InsertLearnWords
    /// records words as learned for one user and one lesson.
    /// </summary>
    public interface ILessonDL
    {
        /// <summary>
        /// Lấy tất cả câu hỏi theo lessonId
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        IEnumerable<Question> GetAllQuestionByLessonId(int lessonId);

        /// <summary>
        /// Lấy tất cả câu hỏi theo topicId
        /// </summary>
        /// <param name="topicId"></param>
        /// <param name="lessonName"></param>
        /// <returns></returns>
        IEnumerable<Question> GetAllQuestionByTopicId(int topicId, int lessonName);

        /// <summary>
        /// Thêm mới user_learned_word
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <param name="lessonId">Id bài học</param>
        /// <returns></returns>
        int InsertLearnWords(Guid userId, int lessonId);
    }
}
