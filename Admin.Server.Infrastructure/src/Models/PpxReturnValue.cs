/*
 * Result codes: negative EX_ERR_ values from -14 to -1, SUCCESS at 0, and positive ERROR_ values
 * from 1 to 45. Casting any raw int to this type succeeds without a check, whether or not a member
 * has that value.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum PpxReturnValue
    {
        
        /// <summary>
        /// The negative range has no gaps, so among named values the test value &lt; 0 means one of
        /// these fourteen EX_ERR_ codes.
        /// </summary>
        EX_ERR_INVALID_INIT_PARAMS = -14,
        
        EX_ERR_DOWNLOAD_FAILED = -13,
        
        EX_ERR_INVALID_MD5 = -12,
        
        EX_ERR_NO_APPLICABLE_PACKAGE = -11,
        
        EX_ERR_NO_PACKAGE_FILE = -10,
        
        EX_ERR_FILE_NOT_FOUND = -9,
        
        EX_ERR_KEYFILE_NOT_FOUND = -8,
        
        EX_ERR_INVALID_PATCH_LST_FILE = -7,
        
        EX_ERR_FAILED_TO_GET_PATCH_LST_FILE = -6,
        
        EX_ERR_EXCEPTION = -5,
        
        EX_ERR_FAILED_TO_SET_PROGRAM_DIR = -4,
        
        EX_ERR_NOT_INIT = -3,
        
        EX_ERR_ALREADY_INIT = -2,
        
        EX_ERR_BUFFER_TOO_SMALL = -1,
        
        /// <summary>
        /// SUCCESS is 0, the value a default-initialized variable holds, so an unset result reads
        /// as SUCCESS.
        /// </summary>
        SUCCESS = 0,
        
        /// <summary>
        /// The ERROR_ codes run from 1 to 37 without a gap, then jump to 40.
        /// </summary>
        ERROR_VARIABLE_CACHE_EXHAUSTED = 1,
        
        ERROR_ARCHIVE_EXTRACT = 2,
        
        ERROR_PATCH_OPEN_FAILURE = 3,
        
        ERROR_PATCH_BAD_GUID = 4,
        
        ERROR_PATCH_MANY_APPLICABLE_SIGNATURES = 5,
        
        ERROR_PACKAGE_OPEN_FAILURE = 6,
        
        ERROR_PACKAGE_BAD_GUID = 7,
        
        ERROR_PACKAGE_ARCHIVE_INITIALIZE = 8,
        
        ERROR_FILEINFO_OPEN_FAILURE = 9,
        
        ERROR_FILEINFO_BAD_GUID = 10,
        
        ERROR_SIGNATURE_OPEN_FAILURE = 11,
        
        ERROR_SIGNATURE_BAD_GUID = 12,
        
        ERROR_SIGNATURE_PREREQ_CACHE_EXHAUSTED = 13,
        
        ERROR_FINGERPRINT_OPEN_FAILURE = 14,
        
        ERROR_FINGERPRINT_BAD_GUID = 15,
        
        ERROR_FINGERPRINT_EXPRESSION_SYNTAX = 16,
        
        ERROR_FINGERPRINT_FILEROOT_UNSUPPORTED = 17,
        
        ERROR_FINGERPRINT_TYPE_UNSUPPORTED = 18,
        
        ERROR_SCRIPT_BAD_FILEHANDLE = 19,
        
        ERROR_EXTRACT_FILE = 20,
        
        ERROR_INVALID_ROOT_HKEY = 21,
        
        ERROR_WMI_FINGERPRINT_UNSUPPORTED = 22,
        
        ERROR_JAVASCRIPT_UNSUPPORTED = 23,
        
        ERROR_OUT_OF_MEMORY = 24,
        
        ERROR_MISSING_PREREQ_SIGNATURE = 25,
        
        ERROR_INVALID_PREREQ_LANGUAGE = 26,
        
        ERROR_EXPIRED_LICENSE_KEY = 27,
        
        ERROR_ENTITLED_FILE_MISSING = 28,
        
        ERROR_ENTITLED_FILE_BAD_CHECKSUM = 29,
        
        ERROR_ENTITLED_FILE_WRONG_SIZE = 30,
        
        ERROR_FINGERPRINT_INVALID_SYSINFO = 31,
        
        ERROR_FINGERPRINT_EXPRESSION_MISSING_VARIABLE = 32,
        
        ERROR_PACKAGE_MKDIR_FAILURE = 33,
        
        ERROR_FINGERPRINT_FILESCAN_UNSUPPORTED = 34,
        
        ERROR_FINGERPRINT_WMI_ERROR = 35,
        
        ERROR_RELEVANCE_SCRIPT_SYNTAX = 36,
        
        ERROR_UNKNOWN = 37,
        
        /// <summary>
        /// No member has the value 38 or 39; a cast from either gives an undefined value, which
        /// ToString prints as the number.
        /// </summary>
        ERROR_PACKAGE_REIMPORT = 40,
        
        ERROR_ENTITLED_FILE_INVALID = 41,
        
        ERROR_PATH_TOO_LONG = 42,
        
        ERROR_PATH_NOT_CANONICAL = 43,
        
        ERROR_PATH_INVALID = 44,
        
        /// <summary>
        /// 45 is the highest named code, so any larger number is also undefined.
        /// </summary>
        ERROR_PATCH_MORE_THAN_MAXAPPLICABLE_SIGS = 45,
    }
}
