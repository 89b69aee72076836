using DRAMEVIA.Common.Entitis;
using DRAMEVIA.Common.Entitis.DomainEntities;
using System;
using System.Collections.Generic;

namespace DRAMEVIA.DL.Interfaces
{
    /// <summary>
    /// User data access. It covers login, registration, profile CRUD, learning progress, the cart,
    /// bought courses and dashboard statistics. Users are keyed by Guid. RegisterUser and
    /// DeleteUser return a success flag, and the other writes return affected-row counts.
    /// UpdateUserCurrentLesson adds point and gem to the stored totals rather than replacing them.
    /// The time argument of the overview and chart methods is a number of past weeks. GetUserLogin
    /// returns a sequence, so the caller has to handle zero matches or several matches.
    /// </summary>
    public interface IUserDL
    {
        /// <summary>
        /// Lấy tất cả user
        /// </summary>
        /// <returns></returns>
        IEnumerable<User> GetAllUser();

        /// <summary>
        /// Lấy chi tiết user để login
        /// </summary>
        /// <param name="param">đối tượng login</param>
        /// <returns></returns>
        IEnumerable<User> GetUserLogin(ParamLogin param);

        /// <summary>
        /// Lấy thông tin user bằng id
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        User GetUserById(Guid userId);

        /// <summary>
        /// đăng kí thông tin user
        /// </summary>
        /// <param name="param">đối tượng đăng kí</param>
        /// <returns>true or false</returns>
        bool RegisterUser(ParamAuth param);

        /// <summary>
        /// Thêm mới user
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        int AddUser(User param);

        /// <summary>
        /// Cập nhật user
        /// </summary>
        /// <param name="paramUser">user cần update</param>
        /// <returns></returns>
        int UpdateUser(User paramUser);

        /// <summary>
        /// xóa user bằng id
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns>true or false</returns>
        bool DeleteUser(Guid userId);
        
        /// <summary>
        /// lấy tất cả chủ đề
        /// </summary>
        /// <returns></returns>
        List<Topic> GetAllTopic();

        /// <summary>
        /// Update current_lesson_id và point khi hoàn thành bài học
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <param name="point">điểm được cộng thêm</param>
        /// <param name="gem">kim cương được cộng thêm</param>
        /// <returns></returns>
        int UpdateUserCurrentLesson(Guid userId, int point, int gem);

        /// <summary>
        /// lấy tất cả từ đã học
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns></returns>
        List<Word> getLearnedWord(Guid userId);

        /// <summary>
        /// lấy danh sách khóa học trong giỏ hàng
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns></returns>
        List<Course> getCartItems(Guid userId);

        /// <summary>
        /// xóa cart_item và thêm mới bought_course
        /// </summary>
        /// <param name="uerId">Id user</param>
        /// <param name="listCourseId">danh sách id khóa học</param>
        /// <returns></returns>
        int InsertBoughtCourse(Guid uerId, List<int> listCourseId);

        /// <summary>
        /// Lấy dữ liệu OverView
        /// </summary>
        /// <param name="time">số tuần trước</param>
        /// <returns></returns>
        OverView GetDataOverView(int time);

        /// <summary>
        /// Lấy tất cả dữ liệu chart
        /// </summary>
        /// <param name="time">số tuần trước</param>
        /// <returns></returns>
        DataAllChart GetDataAllChart(int time);
    }
}
