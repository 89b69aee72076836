using DRAMEVIA.Common.Entitis;
using System;
using System.Collections.Generic;

namespace DRAMEVIA.DL.Interfaces
{
    /// <summary>
    /// Course data access. Courses and categories are keyed by int ids, while users are keyed by
    /// Guid. GetCoursesById also takes the user id, so its result can depend on who is asking. The
    /// cart methods and InsertOrder return affected-row counts, and SaveCourse and DeleteCourse
    /// return a success flag. The meaning of the mode argument is left to the implementation.
    /// </summary>
    public interface ICourseDL
    {
        /// <summary>
        /// Lấy tất cả khóa học theo user
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns>danh sách khóa học</returns>
        IEnumerable<Course> GetCoursesByUserId(Guid userId);

        /// <summary>
        /// Lấy tất cả khóa học
        /// </summary>
        /// <returns>danh sách khóa học</returns>
        List<Course> GetAllCourses();

        /// <summary>
        /// Lấy khóa học bằng id
        /// </summary>
        /// <param name="courseId">Id khóa học</param>
        /// <param name="userId">Id người dùng</param>
        /// <returns>Đối tượng khóa học</returns>
        Course GetCoursesById(int courseId, Guid userId);

        /// <summary>
        /// Lấy khóa học theo hạng mục
        /// </summary>
        /// <param name="categoryId">Id hạng mục</param>
        /// <returns>danh sách khóa học</returns>
        IEnumerable<Course> GetCoursesByCategoryId(int categoryId);

        /// <summary>
        /// Lấy tất cả hạng mục
        /// </summary>
        /// <returns></returns>
        IEnumerable<Category> GetAllCategory();

        /// <summary>
        /// Thêm khóa học vào giỏ hàng
        /// </summary>
        /// <param name="uerId">Id người dùng</param>
        /// <param name="courseId">Id khóa học</param>
        /// <returns>Số dòng được update</returns>
        int AddToCart(Guid uerId, int courseId);

        /// <summary>
        /// Xóa cart_item bằng id
        /// </summary>
        /// <param name="uerId">Id người dùng</param>
        /// <param name="courseId">Id khóa học</param>
        /// <returns>Số dòng được update</returns>
        int RemoveFromCart(Guid uerId, int courseId);

        /// <summary>
        /// Thêm mới order
        /// </summary>
        /// <param name="param">Đối tượng</param>
        /// <returns></returns>
        int InsertOrder(Order param);

        /// <summary>
        /// Lấy danh sách giáo viên
        /// </summary>
        /// <returns></returns>
        IEnumerable<Teacher> GetAllTeacher();

        /// <summary>
        /// Lưu khóa học
        /// </summary>
        /// <param name="course">Khóa học cần lưu</param>
        /// <returns></returns>
        bool SaveCourse(Course course, int mode);

        /// <summary>
        /// Xóa khóa học
        /// </summary>
        /// <param name="courseId">khóa học cần xóa</param>
        /// <returns></returns>
        bool DeleteCourse(int courseId);
    }
}
