/*
 * Selects the environment for the com.adjust.sdk code: Sandbox as 0 or Production as 1.
 */
namespace com.adjust.sdk {
    public enum AdjustEnvironment {
        Sandbox = 0,
        Production = 1
    }
}
