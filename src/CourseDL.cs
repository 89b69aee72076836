using Dapper;
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.DL.Interfaces;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DRAMEVIA.DL
{
    public class CourseDL : BaseDL<Course>, ICourseDL
    {
        /// <summary>
        /// Lấy tất cả khóa học theo user
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns>danh sách khóa học</returns>
        public IEnumerable<Course> GetCoursesByUserId(Guid userId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "SELECT c.* FROM course c INNER JOIN bought_course b ON c.id = b.course_id WHERE b.user_id = @userId";
            return _dbConnection.Query<Course>(sqlQuery, new { userId });
        }

        /// <summary>
        /// Lấy tất cả khóa học
        /// </summary>
        /// <returns>danh sách khóa học</returns>
        public List<Course> GetAllCourses()
        {
            return GetAll().ToList();
        }

        /// <summary>
        /// Lấy khóa học bằng id
        /// </summary>
        /// <param name="courseId">Id khóa học</param>
        /// <param name="userId">Id người dùng</param>
        /// <returns>Đối tượng khóa học, is_bought cho biết người dùng đã mua chưa</returns>
        public Course GetCoursesById(int courseId, Guid userId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "SELECT c.*, EXISTS (SELECT 1 FROM bought_course b WHERE b.course_id = c.id AND b.user_id = @userId) AS is_bought "
                + "FROM course c WHERE c.id = @courseId";
            return _dbConnection.QueryFirstOrDefault<Course>(sqlQuery, new { courseId, userId });
        }

        /// <summary>
        /// Lấy khóa học theo hạng mục
        /// </summary>
        /// <param name="categoryId">Id hạng mục</param>
        /// <returns>danh sách khóa học</returns>
        public IEnumerable<Course> GetCoursesByCategoryId(int categoryId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Query<Course>("SELECT * FROM course WHERE category_id = @categoryId", new { categoryId });
        }

        /// <summary>
        /// Lấy tất cả hạng mục
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Category> GetAllCategory()
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Query<Category>("SELECT * FROM category");
        }

        /// <summary>
        /// Thêm khóa học vào giỏ hàng
        /// </summary>
        /// <param name="uerId">Id người dùng</param>
        /// <param name="courseId">Id khóa học</param>
        /// <returns>Số dòng được update</returns>
        public int AddToCart(Guid uerId, int courseId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "INSERT INTO cart_item (cart_id, course_id) SELECT c.id, @courseId FROM cart c WHERE c.user_id = @uerId";
            return _dbConnection.Execute(sqlQuery, new { uerId, courseId });
        }

        /// <summary>
        /// Xóa cart_item bằng id
        /// </summary>
        /// <param name="uerId">Id người dùng</param>
        /// <param name="courseId">Id khóa học</param>
        /// <returns>Số dòng được update</returns>
        public int RemoveFromCart(Guid uerId, int courseId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "DELETE FROM cart_item WHERE course_id = @courseId AND cart_id IN (SELECT c.id FROM cart c WHERE c.user_id = @uerId)";
            return _dbConnection.Execute(sqlQuery, new { uerId, courseId });
        }

        /// <summary>
        /// Thêm mới order
        /// </summary>
        /// <param name="param">Đối tượng</param>
        /// <returns>Số dòng được thêm</returns>
        public int InsertOrder(Order param)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "INSERT INTO orders (user_id, total_price) VALUES (@user_id, @total_price)";
            return _dbConnection.Execute(sqlQuery, param);
        }

        /// <summary>
        /// Lấy danh sách giáo viên
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Teacher> GetAllTeacher()
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Query<Teacher>("SELECT * FROM teacher");
        }

        /// <summary>
        /// Lưu khóa học
        /// </summary>
        /// <param name="course">Khóa học cần lưu</param>
        /// <param name="mode">1: thêm mới; giá trị khác: sửa khóa học có id course.id</param>
        /// <returns>true khi có dòng được ghi</returns>
        public bool SaveCourse(Course course, int mode)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = mode == 1
                ? "INSERT INTO course (name, description, price, category_id, teacher_id) VALUES (@name, @description, @price, @category_id, @teacher_id)"
                : "UPDATE course SET name = @name, description = @description, price = @price, category_id = @category_id, teacher_id = @teacher_id WHERE id = @id";
            return _dbConnection.Execute(sqlQuery, course) > 0;
        }

        /// <summary>
        /// Xóa khóa học
        /// </summary>
        /// <param name="courseId">khóa học cần xóa</param>
        /// <returns>true khi khóa học được xóa</returns>
        public bool DeleteCourse(int courseId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            return _dbConnection.Execute("DELETE FROM course WHERE id = @courseId", new { courseId }) > 0;
        }
    }
}
