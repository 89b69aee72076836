/*
 * xUnit tests for CourseDL against the shared seeded database. They expect its courses, categories
 * and teacher, and make fresh users through TestDb.NewUser so each user's cart and purchases start
 * empty. Totals read before and after a write stay comparable because TestDb turns off parallel
 * test runs.
 */
using DRAMEVIA.Common.Entitis;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace DRAMEVIA.DL.Tests
{
    public class CourseDLTests
    {
        private readonly CourseDL _courseDL = new CourseDL();
        private readonly UserDL _userDL = new UserDL();

        [Fact]
        public void GetCoursesByUserId_And_GetCoursesById_KnowWhatTheUserBought()
        {
            User user = TestDb.NewUser();
            Assert.Empty(_courseDL.GetCoursesByUserId(user.user_id));
            // A new user owns nothing, so is_bought stays false until InsertBoughtCourse writes
            // the bought_course row.
            Assert.False(_courseDL.GetCoursesById(2, user.user_id).is_bought);
            _userDL.InsertBoughtCourse(user.user_id, new List<int> { 2 });
            Assert.Equal(2, _courseDL.GetCoursesByUserId(user.user_id).Single().id);
            Course course = _courseDL.GetCoursesById(2, user.user_id);
            Assert.True(course.is_bought);
            Assert.Equal(350000, course.price);
            // QueryFirstOrDefault yields null when no course has that id.
            Assert.Null(_courseDL.GetCoursesById(999, user.user_id));
        }

        [Fact]
        public void GetAllCourses_And_GetCoursesByCategoryId_ListCourses()
        {
            Assert.Contains(_courseDL.GetAllCourses(), c => c.name == "Ngữ pháp căn bản");
            // Sorted here because the category query has no ORDER BY.
            Assert.Equal(new[] { 1, 2 }, _courseDL.GetCoursesByCategoryId(1).Select(c => c.id).OrderBy(id => id));
            Assert.Equal(3, _courseDL.GetCoursesByCategoryId(2).Single().id);
        }

        [Fact]
        public void GetAllCategory_And_GetAllTeacher_ListThem()
        {
            Assert.Equal(new[] { "Giao tiếp", "Ngữ pháp" }, _courseDL.GetAllCategory().Select(c => c.name));
            Assert.Equal("Nguyễn Văn An", _courseDL.GetAllTeacher().Single().full_name);
        }

        [Fact]
        public void AddToCart_And_RemoveFromCart_ChangeTheCart()
        {
            User user = TestDb.NewUser();
            // Each insert adds one row because registration gave the user a cart.
            Assert.Equal(1, _courseDL.AddToCart(user.user_id, 1));
            Assert.Equal(1, _courseDL.AddToCart(user.user_id, 3));
            Assert.Equal(1, _courseDL.RemoveFromCart(user.user_id, 1));
            Assert.Equal(3, _userDL.getCartItems(user.user_id).Single().id);
            // Removing an absent course and adding for a user with no cart both affect 0 rows.
            Assert.Equal(0, _courseDL.RemoveFromCart(user.user_id, 1));
            Assert.Equal(0, _courseDL.AddToCart(Guid.NewGuid(), 1));
        }

        [Fact]
        public void InsertOrder_CountsInTheProceeds()
        {
            // Reads the last week's proceeds so the 150000 order shows up as an exact increase.
            decimal before = _userDL.GetDataOverView(1).proceeds;
            Assert.Equal(1, _courseDL.InsertOrder(new Order { user_id = TestDb.NewUser().user_id, total_price = 150000 }));
            Assert.Equal(before + 150000, _userDL.GetDataOverView(1).proceeds);
        }

        [Fact]
        public void SaveCourse_InsertsOrUpdatesByMode_And_DeleteCourse_RemovesIt()
        {
            var course = new Course { name = "Phát âm", description = "Âm tiết", price = 99000, category_id = 2, teacher_id = 1 };
            Assert.True(_courseDL.SaveCourse(course, 1));
            // The insert assigns the id, so the new row is found again by its name.
            course = _courseDL.GetAllCourses().Single(c => c.name == "Phát âm");
            course.price = 120000;
            // Any mode other than 1 runs the UPDATE by course.id.
            Assert.True(_courseDL.SaveCourse(course, 2));
            Assert.Equal(120000, _courseDL.GetCoursesById(course.id, Guid.NewGuid()).price);
            Assert.True(_courseDL.DeleteCourse(course.id));
            Assert.DoesNotContain(_courseDL.GetAllCourses(), c => c.id == course.id);
            // Once the row is gone, the update and the delete hit 0 rows and return false.
            Assert.False(_courseDL.SaveCourse(course, 2));
            Assert.False(_courseDL.DeleteCourse(course.id));
        }
    }
}
