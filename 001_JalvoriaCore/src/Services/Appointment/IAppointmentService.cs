/*
 * Appointment list and delete contract; the list is paged, keyword-filtered, takes a nullable
 * appointment date and returns CustomDataType1 rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Appointment
{
    public interface IAppointmentService : IBaseService
    {
        Task<IEnumerable<CustomDataType1>> GetCustomAppointmentsList(string keywords, DateTime? appointmentDate, int pageNumber, int pageSize);
        Task DeleteAppointment(string appointmentId);
    }
}
