/*
 * xUnit tests for UserDL on the shared seeded database, from login and profiles to progress,
 * streaks, learned words, the cart, purchases and the admin statistics. Each test makes its own
 * users through TestDb.NewUser and seeds extra rows with TestDb.Exec, passing user ids as strings.
 * The statistics tests compare values read before and after a write, which holds because TestDb
 * disables parallel runs.
 */
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.Common.Entitis.DomainEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace DRAMEVIA.DL.Tests
{
    public class UserDLTests
    {
        private readonly UserDL _userDL = new UserDL();
        private readonly CourseDL _courseDL = new CourseDL();

        [Fact]
        public void GetAllUser_ListsBestPointsFirst()
        {
            User low = TestDb.NewUser(), high = TestDb.NewUser();
            // Gives high 1000 points, putting it ahead of low in GetAllUser, which lists users by
            // point, highest first.
            _userDL.UpdateUserCurrentLesson(high.user_id, 1000, 0);
            var ids = _userDL.GetAllUser().Select(u => u.user_id).ToList();
            Assert.True(ids.IndexOf(high.user_id) < ids.IndexOf(low.user_id));
            var points = _userDL.GetAllUser().Select(u => u.point).ToList();
            Assert.Equal(points.OrderByDescending(p => p), points);
            // BaseDL.GetAll reads the user table by the lowercase type name.
            Assert.Contains(_userDL.GetAll(), u => u.user_id == low.user_id);
        }

        [Fact]
        public void GetUserLogin_NeedsTheRightPassword()
        {
            User user = TestDb.NewUser();
            Assert.Equal("learner", user.role);
            Assert.Equal(1, user.current_lesson_id);
            // A wrong password gives an empty sequence, not null.
            Assert.Empty(_userDL.GetUserLogin(new ParamLogin { user_name = user.user_name, password = "wrong" }));
        }

        [Fact]
        public void GetUserById_GivesProfileWithLessonAndFollows()
        {
            User user = TestDb.NewUser(), fan = TestDb.NewUser(), idol = TestDb.NewUser();
            // Each pair reads follower first, then the followed user: fan follows user and user
            // follows idol, as the followers and following asserts check.
            TestDb.Exec("INSERT INTO follow VALUES (@a, @b), (@b, @c)", new { a = fan.user_id.ToString(), b = user.user_id.ToString(), c = idol.user_id.ToString() });
            User profile = _userDL.GetProfile(user.user_id);
            Assert.Equal(user.user_name, profile.user_name);
            Assert.Equal(1, profile.current_topic.id);
            // list_lesson holds just the current lesson, lesson 1 of topic 1.
            Assert.Equal(1, profile.current_topic.list_lesson.Single().id);
            Assert.Equal(fan.user_id, profile.followers.Single().user_id);
            Assert.Equal(idol.user_id, profile.following.Single().user_id);
            Assert.Equal(user.email, _userDL.GetById(user.user_id).email);
            Assert.Null(_userDL.GetUserById(Guid.NewGuid()));
            // Puts the user on the highest lesson, then finishes lesson 1 with 10 points;
            // current_topic comes back null while followers still load.
            TestDb.Exec("UPDATE user SET current_lesson_id = (SELECT MAX(id) FROM lesson) WHERE user_id = @id", new { id = user.user_id.ToString() });
            _userDL.UpdateUserCurrentLesson(user.user_id, 10, 1);
            profile = _userDL.GetProfile(user.user_id);
            Assert.Null(profile.current_topic);
            Assert.Equal(fan.user_id, profile.followers.Single().user_id);
        }

        [Fact]
        public void GetByName_FindsPartOfUserName()
        {
            User user = TestDb.NewUser();
            // Substring(2, 8) takes eight characters from inside the generated name, so GetByName
            // must match part of a name.
            Assert.Equal(user.user_id, _userDL.GetByName(user.user_name.Substring(2, 8)).Single().user_id);
        }

        [Fact]
        public void RegisterUser_CreatesCartAndRefusesTakenNameOrEmail()
        {
            User first = TestDb.NewUser();
            TestDb.NewUser();
            // Deleting one user's cart checks that registration still creates a cart for the next
            // user, since AddToCart then inserts one row.
            TestDb.Exec("DELETE FROM cart WHERE user_id = @id", new { id = first.user_id.ToString() });
            User user = TestDb.NewUser();
            Assert.Equal(1, _courseDL.AddToCart(user.user_id, 1));
            // A taken user name, then a taken email, each make RegisterUser return false.
            Assert.False(_userDL.RegisterUser(new ParamAuth { user_name = user.user_name, password = "x", email = "other@mail.vn" }));
            Assert.False(_userDL.RegisterUser(new ParamAuth { user_name = "other" + user.user_name, password = "x", email = user.email }));
        }

        [Fact]
        public void AddUser_And_Insert_StoreTheUser()
        {
            // AddUser keeps the given role and lesson 2, which GetUserById returns as the first
            // lesson of current_topic.
            var user = new User { user_id = Guid.NewGuid(), user_name = "added", password = "pw", role = "admin", target = 30, current_lesson_id = 2, created_date = DateTime.Today };
            Assert.Equal(1, _userDL.AddUser(user));
            Assert.Equal(2, _userDL.GetUserById(user.user_id).current_topic.list_lesson[0].id);
            // Insert goes through Proc_InsertUser and needs a fresh user_id.
            user.user_id = Guid.NewGuid();
            Assert.Equal(1, _userDL.Insert(user));
            Assert.Equal("admin", _userDL.GetById(user.user_id).role);
        }

        [Fact]
        public void UpdateUser_And_Update_ChangeTheUser()
        {
            User user = TestDb.NewUser();
            user.full_name = "Changed";
            user.point = 7;
            Assert.Equal(1, _userDL.UpdateUser(user));
            Assert.Equal(7, _userDL.GetById(user.user_id).point);
            user.full_name = "Again";
            // BaseDL.Update adds user_id to the entity's parameters for Proc_UpdateUser.
            Assert.Equal(1, _userDL.Update(user, user.user_id));
            Assert.Equal("Again", _userDL.GetById(user.user_id).full_name);
        }

        [Fact]
        public void DeleteUser_And_Delete_RemoveTheUser()
        {
            User user = TestDb.NewUser(), other = TestDb.NewUser();
            Assert.True(_userDL.DeleteUser(user.user_id));
            Assert.Null(_userDL.GetById(user.user_id));
            // A second delete finds no row and returns false.
            Assert.False(_userDL.DeleteUser(user.user_id));
            Assert.Equal(1, _userDL.Delete(other.user_id));
        }

        [Fact]
        public void UpdateUserCurrentLesson_MovesOnAndScoresToday()
        {
            User user = TestDb.NewUser();
            // Trace: 10 points at lesson 3, then 5 at lesson 2, leaves lesson 3, point 15 and gem
            // 5, so the lesson does not move back and the points add up.
            Assert.Equal(1, _userDL.UpdateUserCurrentLesson(user.user_id, 10, 3));
            Assert.Equal(1, _userDL.UpdateUserCurrentLesson(user.user_id, 5, 2));
            User after = _userDL.GetById(user.user_id);
            Assert.Equal((3, 15, 5), (after.current_lesson_id, after.point, after.gem));
            List<UserStreak> streak = _userDL.GetUserStreak(user.user_id);
            // Both scores land on today's streak row: 10 + 5 = 15.
            Assert.Equal(15, streak.Last().score);
            Assert.Equal(0, _userDL.UpdateUserCurrentLesson(Guid.NewGuid(), 10, 3));
        }

        [Fact]
        public void GetUserStreak_GivesSevenLabelledDays()
        {
            User user = TestDb.NewUser();
            // Scores 4 two days ago and 9 seven days ago.
            TestDb.Exec("INSERT INTO user_streak (user_id, time, score) VALUES (@id, CURDATE() - INTERVAL 2 DAY, 4), (@id, CURDATE() - INTERVAL 7 DAY, 9)", new { id = user.user_id.ToString() });
            List<UserStreak> streak = _userDL.GetUserStreak(user.user_id);
            Assert.Equal(7, streak.Count);
            Assert.Equal(DateTime.Today, streak.Last().time.Date);
            // The seven rows run from six days ago to today, so index 4 holds the score from two
            // days ago, the seven-day-old row falls outside and empty days read 0.
            Assert.Equal(new[] { 0, 0, 0, 0, 4, 0, 0 }, streak.Select(s => s.score));
            string[] labels = { "CN", "T2", "T3", "T4", "T5", "T6", "T7" };
            // week_day must match the label picked by DayOfWeek, where Sunday is 0.
            Assert.All(streak, s => Assert.Equal(labels[(int)s.time.DayOfWeek], s.week_day));
        }

        [Fact]
        public void GetAllTopic_ListsTopics()
        {
            Assert.Equal(new[] { "Greetings", "Food" }, _userDL.GetAllTopic().Select(t => t.name));
        }

        [Fact]
        public void GetLearnedWord_TellsAgeAndStrength()
        {
            User user = TestDb.NewUser();
            TestDb.Exec("INSERT INTO learned_word VALUES (@id, 1, NOW() - INTERVAL 12 DAY), (@id, 2, NOW() - INTERVAL 6 DAY), (@id, 3, NOW() - INTERVAL 2 DAY), "
                + "(@id, 4, NOW() - INTERVAL 3 HOUR), (@id, 5, NOW() - INTERVAL 5 MINUTE), (@id, 6, NOW())", new { id = user.user_id.ToString() });
            var words = _userDL.getLearnedWord(user.user_id).OrderBy(w => w.id).ToList();
            // Ages of 12 days, 6 days, 2 days, 3 hours, 5 minutes and 0 give strong 1, 2, 3, 3, 4
            // and 4.
            Assert.Equal(new[] { 1, 2, 3, 3, 4, 4 }, words.Select(w => w.strong));
            // time gives the age in whole days, hours or minutes; the row written at NOW() falls
            // back to seconds.
            Assert.Equal(new[] { "12 ngày trước", "6 ngày trước", "2 ngày trước", "3 tiếng trước", "5 phút trước" }, words.Take(5).Select(w => w.time));
            Assert.EndsWith("giây trước", words[5].time);
            Assert.Equal("hello", words[0].en_meaning);
        }

        [Fact]
        public void GetCartItems_ListsCartCourses()
        {
            User user = TestDb.NewUser();
            _courseDL.AddToCart(user.user_id, 2);
            _courseDL.AddToCart(user.user_id, 3);
            Assert.Equal(new[] { 2, 3 }, _userDL.getCartItems(user.user_id).Select(c => c.id).OrderBy(id => id));
        }

        [Fact]
        public void InsertBoughtCourse_BuysAndEmptiesCart()
        {
            User user = TestDb.NewUser();
            _courseDL.AddToCart(user.user_id, 1);
            _courseDL.AddToCart(user.user_id, 3);
            // Buying courses 1 and 3 writes two rows and leaves the cart empty.
            Assert.Equal(2, _userDL.InsertBoughtCourse(user.user_id, new List<int> { 1, 3 }));
            Assert.Empty(_userDL.getCartItems(user.user_id));
            Assert.Equal(new[] { 1, 3 }, _courseDL.GetCoursesByUserId(user.user_id).Select(c => c.id).OrderBy(id => id));
        }

        [Fact]
        public void GetDataOverView_CountsTheLastWeeks()
        {
            OverView before = _userDL.GetDataOverView(2);
            User user = TestDb.NewUser();
            _userDL.InsertBoughtCourse(user.user_id, new List<int> { 2 });
            _courseDL.InsertOrder(new Order { user_id = user.user_id, total_price = 350000 });
            // An order three weeks old lies outside the two-week window, so only the 350000 order
            // adds to proceeds.
            TestDb.Exec("INSERT INTO orders (user_id, total_price, created_date) VALUES (@id, 99, NOW() - INTERVAL 3 WEEK)", new { id = user.user_id.ToString() });
            OverView after = _userDL.GetDataOverView(2);
            Assert.Equal((before.new_user + 1, before.bought_course + 1, before.proceeds + 350000), (after.new_user, after.bought_course, after.proceeds));
        }

        [Fact]
        public void GetDataAllChart_GivesOneRowAWeek()
        {
            User user = TestDb.NewUser();
            _courseDL.InsertOrder(new Order { user_id = user.user_id, total_price = 99 });
            TestDb.Exec("INSERT INTO orders (user_id, total_price, created_date) VALUES (@id, 50, NOW() - INTERVAL 15 DAY)", new { id = user.user_id.ToString() });
            // Four weeks give four rows per series, oldest first. Row 3 is labelled six days ago,
            // row 2 is the week before, and the 15-day-old order counts in row 1.
            DataAllChart chart = _userDL.GetDataAllChart(4);
            Assert.Equal(4, chart.dataUserChart.Count());
            Assert.Equal(4, chart.dataCourseChart.Count());
            var proceeds = chart.dataProceedChart.ToList();
            Assert.Equal(DateTime.Today.AddDays(-6).ToString("dd/MM"), proceeds[3].time);
            Assert.True(proceeds[3].quantity >= 99 && proceeds[1].quantity >= 50);
            OverView week = _userDL.GetDataOverView(1);
            // The newest row of each series equals GetDataOverView(1) for the same week.
            Assert.Equal((week.new_user, week.bought_course, week.proceeds), ((int)chart.dataUserChart.Last().quantity, (int)chart.dataCourseChart.Last().quantity, proceeds[3].quantity));
            // The category series carries the category name in time.
            Assert.Contains(chart.dataCourseCategoryChart, c => c.time == "Ngữ pháp" && c.quantity >= 1);
        }
    }
}
