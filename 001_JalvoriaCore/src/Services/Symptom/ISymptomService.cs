/*
 * Declares symptom service calls: a paged custom-symptom search filtered by a Covid-19 flag and a
 * HealthRecordRelatedTo value, deletion by id, and date-bounded listing per user condition or for
 * other symptoms.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Symptom
{
    public interface ISymptomService : IBaseService
    {
        //Symptom
        Task<IEnumerable<CustomDataType1>> GetCustomUserSymptoms(string keywords, bool isCovid19, HealthRecordRelatedTo relatedTo, int pageNumber, int pageSize);
        Task DeleteSymptom(string symptomId);
        Task<List<UserSymptom>> GetSymptoms(string userConditionId, DateTime? fromDate = null, DateTime? toDate = null);
        /// <summary>
        /// Takes no condition id, only the optional date bounds.
        /// </summary>
        Task<List<UserSymptom>> GetOtherSymptoms(DateTime? fromDate = null, DateTime? toDate = null);
    }
}
