using DRAMEVIA.Common.Entitis;
using DRAMEVIA.DL.Interfaces;
using System.Collections.Generic;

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
            return GetAll();
        }
    }
}
