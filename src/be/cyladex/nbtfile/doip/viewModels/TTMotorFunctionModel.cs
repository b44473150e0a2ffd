/*
 * Presents a TTMotorFnc to a view as up to three function buttons, whose visibility follows the
 * motor function type and whose texts the motor builds from the TwoFunctionForm resources.
 * Changing the type through MotorFunctionType rebuilds the valid level indications and then raises
 * change events for every property derived from the type.
 */
namespace be.cyladex.nbtfile.doip.viewModels
{
    using System.Resources;
    using be.cyladex.nbtfile.doip.motors;
    using be.cyladex.resources;
    using be.cyladex.resources.Resources;

    public class TTMotorFunctionModel : TTMotorModel
    {
        public const string FUNCTION1_VISIBLE_PROPERTY = "Function1Visible";
        public const string FUNCTION2_VISIBLE_PROPERTY = "Function2Visible";
        public const string FUNCTION3_VISIBLE_PROPERTY = "Function3Visible";

        public const string FUNCTION1_TEXT_PROPERTY = "Function1Text";
        public const string FUNCTION2_TEXT_PROPERTY = "Function2Text";
        public const string FUNCTION3_TEXT_PROPERTY = "Function3Text";

        System.Resources.ResourceManager Rsm;

        /// <summary>
        /// Casts the base mMotor on every read; the constructor supplies a TTMotorFnc, and the cast
        /// throws if mMotor is ever replaced by another type.
        /// </summary>
        private TTMotorFnc mMotorFunction
        {
            get
            {
                return (TTMotorFnc)mMotor;
            }
            set
            {
                mMotor = value;
            }
        }

        /// <summary>
        /// This model never offers slatted types.
        /// </summary>
        public override bool SupportsSlattedTypes
        {
            get
            {
                return false;
            }
        }

        public TTMotorFunctionModel(TTMotorFnc motor)
            : base(motor)
        {
            // Labels are resolved from the TwoFunctionForm resources in the assembly that holds
            // ProsoftNames.
            Rsm = new System.Resources.ResourceManager("be.cyladex.resources.Resources.TwoFunctionForm",
                typeof(ProsoftNames).Assembly);
        }

        public override void RestoreModelState()
        {
        }

        public bool Function1Visible
        {
            get
            {
                return true;
            }
        }

        public bool Function2Visible
        {
            get
            {
                // Hidden only for START_STOP; with no motor it stays visible.
                if (mMotorFunction != null)
                {
                    if (mMotorFunction.MotorFunctionType == MotorFunctionTypes.START_STOP)
                        return false;
                }
                return true;
            }
        }

        public bool Function3Visible
        {
            get
            {
                // Shown only for UP_DOWN_STOP, or when there is no motor.
                if (mMotorFunction != null)
                {
                    if ( mMotorFunction.MotorFunctionType == MotorFunctionTypes.UP_DOWN_STOP)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }

        public string Function1Text
        {
            get
            {
                // Unlike the visibility properties, the text properties do not check for a missing
                // motor.
                return mMotorFunction.GetFunctionText1(Rsm);
            }
        }

        public string Function2Text
        {
            get
            {
                return mMotorFunction.GetFunctionText2(Rsm);
            }
        }

        public string Function3Text
        {
            get
            {
                return mMotorFunction.GetFunctionText3(Rsm);
            }
        }

        public override bool SupportsDoubleRuntime
        {
            get
            {
                // START_STOP has no double runtime; every other type supports it.
                if (MotorFunctionType == MotorFunctionTypes.START_STOP)
                    return false;
                else
                    return true;
            }
        }

        public MotorFunctionTypes MotorFunctionType
        {
            get
            {
                return mMotorFunction.MotorFunctionType;
            }
            set
            {
                // Equal values raise nothing. Valid level indications are rebuilt before the
                // events fire, and then all six button properties and both runtime properties are
                // raised, since each of them depends on the type.
                if (value != mMotorFunction.MotorFunctionType)
                {
                    mMotorFunction.MotorFunctionType = value;
                    InitValidLevelIndications();

                    OnPropertyChanged(FUNCTION1_VISIBLE_PROPERTY);
                    OnPropertyChanged(FUNCTION2_VISIBLE_PROPERTY);
                    OnPropertyChanged(FUNCTION3_VISIBLE_PROPERTY);
                    OnPropertyChanged(FUNCTION1_TEXT_PROPERTY);
                    OnPropertyChanged(FUNCTION2_TEXT_PROPERTY);
                    OnPropertyChanged(FUNCTION3_TEXT_PROPERTY);
                    OnPropertyChanged(SUPPORTS_DOUBLE_RUNTIME_PROPERTY);
                    OnPropertyChanged(SUPPORTS_SINGLE_RUNTIME_PROPERTY);
                }
            }
        }
    }
}
