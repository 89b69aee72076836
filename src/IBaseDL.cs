using Dapper;
using DRAMEVIA.Common;
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.Common.Entitis.DomainEntities;
using DRAMEVIA.DL.Interfaces;
using MySqlConnector;
using System;
using System.Collections.Generic;

namespace DRAMEVIA.DL
{
    /// <summary>
    /// Generic data-access contract for one entity type whose rows are keyed by a Guid. Insert,
    /// Update and Delete report the number of affected rows, so a result of 0 means nothing matched
    /// or nothing was written.
    /// </summary>
    public interface IBaseDL<DRAMEVIAEntity>
    {
        /// <summary>
        /// Lấy tất cả object
        /// </summary>
        /// <returns>Danh sách object</returns>
        IEnumerable<DRAMEVIAEntity> GetAll();

        /// <summary>
        /// Lấy object theo id
        /// </summary>
        /// <param name="id">id object</param>
        /// <returns>object</returns>
        DRAMEVIAEntity GetById(Guid id);

        /// <summary>
        /// Thêm mới object
        /// </summary>
        /// <param name="entity">object cần thêm</param>
        /// <returns>Số dòng được thêm</returns>
        int Insert(DRAMEVIAEntity entity);

        /// <summary>
        /// Update object
        /// </summary>
        /// <param name="entity">object cần update</param>
        /// <param name="id">id object</param>
        /// <returns>số dòng được update</returns>
        int Update(DRAMEVIAEntity entity, Guid id);

        /// <summary>
        /// Xóa object
        /// </summary>
        /// <param name="id">id object</param>
        /// <returns>số dòng được xóa</returns>
        int Delete(Guid id);
    }
}
