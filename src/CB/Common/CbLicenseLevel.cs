/*
 * Lists the license levels as an enum: None, Eval, then A through K.
 */
namespace GALRANIA.Common {
    enum CbLicenseLevel {
        None,
        Eval,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K
    }
}
