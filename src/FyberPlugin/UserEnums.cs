/*
 * Plain enumerations of user profile categories; each starts at zero and counts up in the declared
 * order.
 */
namespace FyberPlugin
{
    public enum UserConnection
    {
        /// <summary>
        /// Only two values are declared: wifi is 0 and three_g is 1.
        /// </summary>
        wifi = 0,
        three_g = 1,
    }

    public enum UserEducation
    {
        other = 0,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate,
    }

    public enum UserEthnicity
    {
        asian = 0,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other,
    }

    public enum UserGender
    {
        male = 0,
        female,
        other,
    }

    public enum UserMaritalStatus
    {
        single = 0,
        relationship,
        married,
        divorced,
        engaged,
    }

    public enum UserSexualOrientation
    {
        straight = 0,
        bisexual,
        gay,
        /// <summary>
        /// unknown is the last value, 3.
        /// </summary>
        unknown,
    }
}
