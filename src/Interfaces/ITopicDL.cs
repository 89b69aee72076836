using DRAMEVIA.Common.Entitis;
using System.Collections.Generic;

namespace DRAMEVIA.DL.Interfaces
{
    /// <summary>
    /// Read-only access to the full list of topics.
    /// </summary>
    public interface ITopicDL
    {
        /// <summary>
        /// Lấy tất cả chủ đề
        /// </summary>
        /// <returns></returns>
        IEnumerable<Topic> GetAllTopics();
    }
}
