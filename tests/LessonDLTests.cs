/*
 * Tests for the question, learned-word and topic queries of LessonDL and TopicDL on the seeded
 * database.
 */
using DRAMEVIA.Common.Entitis;
using System.Linq;
using Xunit;

namespace DRAMEVIA.DL.Tests
{
    public class LessonDLTests
    {
        private readonly LessonDL _lessonDL = new LessonDL();

        [Fact]
        public void GetAllQuestionByLessonId_ListsTheLessonsQuestions()
        {
            Assert.Equal(new[] { "cảm ơn", "xin lỗi" }, _lessonDL.GetAllQuestionByLessonId(2).Select(q => q.content));
        }

        [Fact]
        public void GetAllQuestionByTopicId_FindsLessonByItsNumberInTopic()
        {
            // Lesson names are numbers within a topic, so topic 2 lesson 2 finds its questions and
            // lesson 9 finds none.
            Assert.Equal(new[] { "bánh mì", "uống" }, _lessonDL.GetAllQuestionByTopicId(2, 2).Select(q => q.content));
            Assert.Empty(_lessonDL.GetAllQuestionByTopicId(2, 9));
        }

        [Fact]
        public void InsertLearnWords_RecordsEachWordOnce()
        {
            User user = TestDb.NewUser();
            // Lesson 3 has three words, giving one row each.
            Assert.Equal(3, _lessonDL.InsertLearnWords(user.user_id, 3));
            // Ages the rows by 20 days so that the second call's ON DUPLICATE KEY refresh of
            // last_time shows: each word stays once and reads strong 4 again.
            TestDb.Exec("UPDATE learned_word SET last_time = NOW() - INTERVAL 20 DAY WHERE user_id = @id", new { id = user.user_id.ToString() });
            _lessonDL.InsertLearnWords(user.user_id, 3);
            var words = new UserDL().getLearnedWord(user.user_id);
            Assert.Equal(new[] { "eat", "rice", "water" }, words.Select(w => w.en_meaning).OrderBy(w => w));
            Assert.All(words, w => Assert.Equal(4, w.strong));
        }

        [Fact]
        public void GetAllTopics_ListsTopics()
        {
            Assert.Equal(new[] { 1, 2 }, new TopicDL().GetAllTopics().Select(t => t.id));
        }
    }
}
