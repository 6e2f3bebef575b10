/*
 * Holds a cryptographic mechanism as a numeric type taken from the CKM_ constants here, plus an
 * optional parameter byte array, and exposes it to COM. The constants fix the numbers. Each static
 * property turns one constant into a new instance with a null parameter. Callers can also build an
 * instance with the two-argument constructor, or create an empty one and call Set. MechanismName
 * works the other way: it uses reflection to pair CKM_ constants with static properties of
 * matching name, and returns the first property name whose instance has the same type, or a
 * hexadecimal string when none matches. Instances share no state, and every static getter
 * allocates a new object.
 */
using System;
using System.Runtime.InteropServices;


namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// ComVisible exposes the class to COM, and AutoDual makes the runtime generate a class
	/// interface that both early- and late-bound clients can call. The fixed Guid is the class
	/// identity COM clients use, so changing it gives them a different class.
	/// </summary>
	[ComVisible(true)] 
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("9C436B01-C9EB-484f-BD23-1A3FFDC0E9BE")]
	public class Mechanism : IMechanism
	{
        //  Mechanism values from "cryptoki.h"

        public const int CKM_RSA_PKCS_KEY_PAIR_GEN   =        0x00000000;
        /// <summary>
        /// The value 0 belongs to the key pair generation constant just above. An instance made
        /// with the parameterless constructor also carries 0, so MechanismName reports such an
        /// instance as RSA_PKCS_KEY_PAIR_GEN rather than as unset.
        /// </summary>
        public const int CKM_RSA_PKCS                =        0x00000001;
        public const int CKM_RSA_9796                =        0x00000002;
        public const int CKM_RSA_X_509               =        0x00000003;

        /// <summary>
        /// Every constant in this digest-with-RSA group, and OAEP below it, has a same-named static
        /// property, so MechanismName resolves all of them to names.
        /// </summary>
        public const int CKM_MD2_RSA_PKCS            =        0x00000004;
        public const int CKM_MD5_RSA_PKCS            =        0x00000005;
        public const int CKM_SHA1_RSA_PKCS           =        0x00000006;
        public const int CKM_RIPEMD128_RSA_PKCS      =        0x00000007;
        public const int CKM_RIPEMD160_RSA_PKCS      =        0x00000008;
        public const int CKM_RSA_PKCS_OAEP           =        0x00000009;

        /// <summary>
        /// All five DSA and DH constants here have matching properties and resolve by name.
        /// </summary>
        public const int CKM_DSA_KEY_PAIR_GEN        =        0x00000010;
        public const int CKM_DSA                     =        0x00000011;
        public const int CKM_DSA_SHA1                =        0x00000012;
        public const int CKM_DH_PKCS_KEY_PAIR_GEN    =        0x00000020;
        public const int CKM_DH_PKCS_DERIVE          =        0x00000021;

        /// <summary>
        /// None of these X9_42 constants has a matching static property, so an instance carrying
        /// one of them is named only by the hexadecimal fallback; for example, type 0x31 gives
        /// Value=0x31.
        /// </summary>
        public const int CKM_X9_42_DH_KEY_PAIR_GEN   =        0x00000030;
        public const int CKM_X9_42_DH_DERIVE         =        0x00000031;
        public const int CKM_X9_42_DH_HYBRID_DERIVE  =        0x00000032;
        public const int CKM_X9_42_MQV_DERIVE        =        0x00000033;

        /// <summary>
        /// These SHA-2 signing constants have no properties, so type 0x40 is reported as
        /// Value=0x40.
        /// </summary>
        public const int CKM_SHA256_RSA_PKCS         =        0x00000040;
        public const int CKM_SHA384_RSA_PKCS         =        0x00000041;
        public const int CKM_SHA512_RSA_PKCS         =        0x00000042;

        /// <summary>
        /// The PSS variants also lack properties; type 0x43 is reported as Value=0x43.
        /// </summary>
        public const int CKM_SHA256_RSA_PKCS_PSS     =        0x00000043;
        public const int CKM_SHA384_RSA_PKCS_PSS     =        0x00000044;
        public const int CKM_SHA512_RSA_PKCS_PSS     =        0x00000045;

        /// <summary>
        /// Each RC2 constant has a same-named property, so the reverse lookup succeeds for the
        /// whole group.
        /// </summary>
        public const int CKM_RC2_KEY_GEN             =        0x00000100;
        public const int CKM_RC2_ECB                 =        0x00000101;
        public const int CKM_RC2_CBC                 =        0x00000102;
        public const int CKM_RC2_MAC                 =        0x00000103;

        public const int CKM_RC2_MAC_GENERAL         =        0x00000104;
        public const int CKM_RC2_CBC_PAD             =        0x00000105;

        /// <summary>
        /// RC4 and single DES constants all have properties, including the MAC_GENERAL and CBC_PAD
        /// entries below.
        /// </summary>
        public const int CKM_RC4_KEY_GEN             =        0x00000110;
        public const int CKM_RC4                     =        0x00000111;
        public const int CKM_DES_KEY_GEN             =        0x00000120;
        public const int CKM_DES_ECB                 =        0x00000121;
        public const int CKM_DES_CBC                 =        0x00000122;
        public const int CKM_DES_MAC                 =        0x00000123;

        public const int CKM_DES_MAC_GENERAL         =        0x00000124;
        public const int CKM_DES_CBC_PAD             =        0x00000125;

        /// <summary>
        /// DES2_KEY_GEN is the only constant in the triple-DES and CDMF groups without a property,
        /// so it alone falls back to Value=0x130.
        /// </summary>
        public const int CKM_DES2_KEY_GEN            =        0x00000130;
        public const int CKM_DES3_KEY_GEN            =        0x00000131;
        public const int CKM_DES3_ECB                =        0x00000132;
        public const int CKM_DES3_CBC                =        0x00000133;
        public const int CKM_DES3_MAC                =        0x00000134;

        public const int CKM_DES3_MAC_GENERAL        =        0x00000135;
        public const int CKM_DES3_CBC_PAD            =        0x00000136;
        public const int CKM_CDMF_KEY_GEN            =        0x00000140;
        public const int CKM_CDMF_ECB                =        0x00000141;
        public const int CKM_CDMF_CBC                =        0x00000142;
        public const int CKM_CDMF_MAC                =        0x00000143;
        public const int CKM_CDMF_MAC_GENERAL        =        0x00000144;
        public const int CKM_CDMF_CBC_PAD            =        0x00000145;

        /// <summary>
        /// No property exists for these DES feedback modes, so they report as hexadecimal, such as
        /// Value=0x150.
        /// </summary>
        public const int CKM_DES_OFB64               =        0x00000150;
        public const int CKM_DES_OFB8                =        0x00000151;
        public const int CKM_DES_CFB64               =        0x00000152;
        public const int CKM_DES_CFB8                =        0x00000153;

        /// <summary>
        /// Declaration order does not follow numeric order: the SHA-2 digest values from 0x250 to
        /// 0x272 come before MD2 at 0x200. None of the SHA-2 digest or HMAC constants has a
        /// property, so an instance of type CKM_SHA256 reports Value=0x250.
        /// </summary>
        public const int CKM_SHA256                  =        0x00000250;
        public const int CKM_SHA256_HMAC             =        0x00000251;
        public const int CKM_SHA256_HMAC_GENERAL     =        0x00000252;

        public const int CKM_SHA384                  =        0x00000260;
        public const int CKM_SHA384_HMAC             =        0x00000261;
        public const int CKM_SHA384_HMAC_GENERAL     =        0x00000262;

        public const int CKM_SHA512                  =        0x00000270;
        public const int CKM_SHA512_HMAC             =        0x00000271;
        public const int CKM_SHA512_HMAC_GENERAL     =        0x00000272;

        /// <summary>
        /// MD2, MD5 and the RIPEMD groups below all have properties for every constant, so these
        /// resolve by name.
        /// </summary>
        public const int CKM_MD2                     =        0x00000200;
        public const int CKM_MD2_HMAC                =        0x00000201;
        public const int CKM_MD2_HMAC_GENERAL        =        0x00000202;

        public const int CKM_MD5                     =        0x00000210;
        public const int CKM_MD5_HMAC                =        0x00000211;
        public const int CKM_MD5_HMAC_GENERAL        =        0x00000212;
        /// <summary>
        /// The constant names use SHA_1 while the properties use SHA1. MechanismName rewrites SHA_1
        /// to SHA1 when matching, so CKM_SHA_1 pairs with the SHA1 property and
        /// CKM_SHA_1_HMAC_GENERAL with SHA1_HMAC_GENERAL. A new constant spelled with SHA_1 needs a
        /// property spelled with SHA1 to be found.
        /// </summary>
        public const int CKM_SHA_1                   =        0x00000220;
        public const int CKM_SHA_1_HMAC              =        0x00000221;
        public const int CKM_SHA_1_HMAC_GENERAL      =        0x00000222;

        public const int CKM_RIPEMD128               =        0x00000230;
        public const int CKM_RIPEMD128_HMAC          =        0x00000231;
        public const int CKM_RIPEMD128_HMAC_GENERAL  =        0x00000232;

        public const int CKM_RIPEMD160               =        0x00000240;
        public const int CKM_RIPEMD160_HMAC          =        0x00000241;
        public const int CKM_RIPEMD160_HMAC_GENERAL  =        0x00000242;

        /// <summary>
        /// Every CAST and CAST3 constant has a same-named property.
        /// </summary>
        public const int CKM_CAST_KEY_GEN            =        0x00000300;
        public const int CKM_CAST_ECB                =        0x00000301;
        public const int CKM_CAST_CBC                =        0x00000302;
        public const int CKM_CAST_MAC                =        0x00000303;
        public const int CKM_CAST_MAC_GENERAL        =        0x00000304;
        public const int CKM_CAST_CBC_PAD            =        0x00000305;
        public const int CKM_CAST3_KEY_GEN           =        0x00000310;
        public const int CKM_CAST3_ECB               =        0x00000311;
        public const int CKM_CAST3_CBC               =        0x00000312;
        public const int CKM_CAST3_MAC               =        0x00000313;
        public const int CKM_CAST3_MAC_GENERAL       =        0x00000314;
        public const int CKM_CAST3_CBC_PAD           =        0x00000315;
        /// <summary>
        /// The CAST5 and CAST128 names are aliases with equal values. Both spellings have
        /// properties, so instances built from either compare equal by MechanismType, and both
        /// constants pass the property check in MechanismName.
        /// </summary>
        public const int CKM_CAST5_KEY_GEN           =        0x00000320;
        public const int CKM_CAST128_KEY_GEN         =        0x00000320;
        public const int CKM_CAST5_ECB               =        0x00000321;
        public const int CKM_CAST128_ECB             =        0x00000321;

        public const int CKM_CAST5_CBC               =        0x00000322;
        public const int CKM_CAST128_CBC             =        0x00000322;
        public const int CKM_CAST5_MAC               =        0x00000323;
        public const int CKM_CAST128_MAC             =        0x00000323;

        public const int CKM_CAST5_MAC_GENERAL       =        0x00000324;
        public const int CKM_CAST128_MAC_GENERAL     =        0x00000324;

        public const int CKM_CAST5_CBC_PAD           =        0x00000325;
        public const int CKM_CAST128_CBC_PAD         =        0x00000325;
        /// <summary>
        /// All RC5 and IDEA constants, and GENERIC_SECRET_KEY_GEN, have properties.
        /// </summary>
        public const int CKM_RC5_KEY_GEN             =        0x00000330;
        public const int CKM_RC5_ECB                 =        0x00000331;
        public const int CKM_RC5_CBC                 =        0x00000332;
        public const int CKM_RC5_MAC                 =        0x00000333;
        public const int CKM_RC5_MAC_GENERAL         =        0x00000334;
        public const int CKM_RC5_CBC_PAD             =        0x00000335;

        public const int CKM_IDEA_KEY_GEN            =        0x00000340;
        public const int CKM_IDEA_ECB                =        0x00000341;
        public const int CKM_IDEA_CBC                =        0x00000342;
        public const int CKM_IDEA_MAC                =        0x00000343;
        public const int CKM_IDEA_MAC_GENERAL        =        0x00000344;
        public const int CKM_IDEA_CBC_PAD            =        0x00000345;
        public const int CKM_GENERIC_SECRET_KEY_GEN  =        0x00000350;
        /// <summary>
        /// The four key-combining constants and EXTRACT_KEY_FROM_KEY each have a property, while
        /// 0x361 is not assigned in this list.
        /// </summary>
        public const int CKM_CONCATENATE_BASE_AND_KEY =       0x00000360;
        public const int CKM_CONCATENATE_BASE_AND_DATA=       0x00000362;
        public const int CKM_CONCATENATE_DATA_AND_BASE=       0x00000363;
        public const int CKM_XOR_BASE_AND_DATA       =        0x00000364;
        public const int CKM_EXTRACT_KEY_FROM_KEY    =        0x00000365;
        /// <summary>
        /// The three SSL3 key constants and the two SSL3 MAC constants below have properties.
        /// TLS_PRF has none, so type 0x378 reports Value=0x378.
        /// </summary>
        public const int CKM_SSL3_PRE_MASTER_KEY_GEN =        0x00000370;
        public const int CKM_SSL3_MASTER_KEY_DERIVE  =        0x00000371;
        public const int CKM_SSL3_KEY_AND_MAC_DERIVE =        0x00000372;

        public const int CKM_TLS_PRF                 =        0x00000378;

        public const int CKM_SSL3_MD5_MAC            =        0x00000380;
        public const int CKM_SSL3_SHA1_MAC           =        0x00000381;
        /// <summary>
        /// Only the MD5, MD2 and SHA1 key derivation entries have properties. The SHA256, SHA384
        /// and SHA512 ones fall back, for example to Value=0x393.
        /// </summary>
        public const int CKM_MD5_KEY_DERIVATION      =        0x00000390;
        public const int CKM_MD2_KEY_DERIVATION      =        0x00000391;
        public const int CKM_SHA1_KEY_DERIVATION     =        0x00000392;
        public const int CKM_SHA256_KEY_DERIVATION   =        0x00000393;
        public const int CKM_SHA384_KEY_DERIVATION   =        0x00000394;
        public const int CKM_SHA512_KEY_DERIVATION   =        0x00000395;

        /// <summary>
        /// None of the PBE constants has a property. Their CAST5 and CAST128 aliases therefore both
        /// report the same hex string, such as Value=0x3A4, instead of either name.
        /// </summary>
        public const int CKM_PBE_MD2_DES_CBC        =        0x000003a0;
        public const int CKM_PBE_MD5_DES_CBC        =        0x000003a1;
        public const int CKM_PBE_MD5_CAST_CBC       =        0x000003a2;
        public const int CKM_PBE_MD5_CAST3_CBC      =        0x000003a3;
        public const int CKM_PBE_MD5_CAST5_CBC      =        0x000003a4;
        public const int CKM_PBE_MD5_CAST128_CBC    =        0x000003a4;
        public const int CKM_PBE_SHA1_CAST5_CBC     =        0x000003a5;
        public const int CKM_PBE_SHA1_CAST128_CBC   =        0x000003a5;
        public const int CKM_PBE_SHA1_RC4_128       =        0x000003a6;
        public const int CKM_PBE_SHA1_RC4_40        =        0x000003a7;
        public const int CKM_PBE_SHA1_DES3_EDE_CBC  =        0x000003a8;
        public const int CKM_PBE_SHA1_DES2_EDE_CBC  =        0x000003a9;
        public const int CKM_PBE_SHA1_RC2_128_CBC   =        0x000003aa;
        public const int CKM_PBE_SHA1_RC2_40_CBC    =        0x000003ab;

        /// <summary>
        /// PKCS5_PBKD2 has no property and reports Value=0x3B0. PBA_SHA1_WITH_SHA1_HMAC below does
        /// have one.
        /// </summary>
        public const int CKM_PKCS5_PBKD2            =        0x000003b0;

        public const int CKM_PBA_SHA1_WITH_SHA1_HMAC =        0x000003c0;

        /// <summary>
        /// No WTLS constant has a property, so these report in hex, such as Value=0x3D0.
        /// </summary>
        public const int CKM_WTLS_PRE_MASTER_KEY_GEN =              0x000003d0;
        public const int CKM_WTLS_MASTER_KEY_DERIVE  =              0x000003d1;
        public const int CKM_WTLS_MASTER_KEY_DERIVE_DH_ECC =        0x000003d2;
        public const int CKM_WTLS_PRF                =              0x000003d3;
        public const int CKM_WTLS_SERVER_KEY_AND_MAC_DERIVE =        0x000003d4;
        public const int CKM_WTLS_CLIENT_KEY_AND_MAC_DERIVE =        0x000003d5;

        /// <summary>
        /// Both key wrap constants and CMS_SIG have matching properties.
        /// </summary>
        public const int CKM_KEY_WRAP_LYNKS         = 0x00000400;
        public const int CKM_KEY_WRAP_SET_OAEP      = 0x00000401;

        public const int CKM_CMS_SIG            =        0x00000500;

        /// <summary>
        /// The SKIPJACK group has no properties at all, so every value here, such as 0x1000,
        /// reports as Value=0x1000.
        /// </summary>
        public const int CKM_SKIPJACK_KEY_GEN    =       0x00001000;
        public const int CKM_SKIPJACK_ECB64      =       0x00001001;
        public const int CKM_SKIPJACK_CBC64      =       0x00001002;
        public const int CKM_SKIPJACK_OFB64      =       0x00001003;
        public const int CKM_SKIPJACK_CFB64      =       0x00001004;
        public const int CKM_SKIPJACK_CFB32      =       0x00001005;
        public const int CKM_SKIPJACK_CFB16      =       0x00001006;
        public const int CKM_SKIPJACK_CFB8       =       0x00001007;
        public const int CKM_SKIPJACK_WRAP       =       0x00001008;
        public const int CKM_SKIPJACK_PRIVATE_WRAP  =    0x00001009;
        public const int CKM_SKIPJACK_RELAYX     =       0x0000100a;
        /// <summary>
        /// KEA, FORTEZZA_TIMESTAMP and the BATON constants have properties, except BATON_ECB96,
        /// which reports Value=0x1032.
        /// </summary>
        public const int CKM_KEA_KEY_PAIR_GEN    =       0x00001010;
        public const int CKM_KEA_KEY_DERIVE      =       0x00001011;
        public const int CKM_FORTEZZA_TIMESTAMP  =       0x00001020;
        public const int CKM_BATON_KEY_GEN       =       0x00001030;
        public const int CKM_BATON_ECB128        =       0x00001031;
        public const int CKM_BATON_ECB96         =       0x00001032;
        public const int CKM_BATON_CBC128        =       0x00001033;
        public const int CKM_BATON_COUNTER       =       0x00001034;
        public const int CKM_BATON_SHUFFLE       =       0x00001035;
        public const int CKM_BATON_WRAP          =       0x00001036;

        /// <summary>
        /// All three ECDSA constants, the JUNIPER group and FASTHASH have properties.
        /// </summary>
        public const int CKM_ECDSA_KEY_PAIR_GEN  =       0x00001040;

        public const int CKM_ECDSA                       =    0x00001041;

        public const int CKM_ECDSA_SHA1                  =    0x00001042;

        public const int CKM_JUNIPER_KEY_GEN             =    0x00001060;
        public const int CKM_JUNIPER_ECB128              =    0x00001061;
        public const int CKM_JUNIPER_CBC128              =    0x00001062;
        public const int CKM_JUNIPER_COUNTER             =    0x00001063;
        public const int CKM_JUNIPER_SHUFFLE             =    0x00001064;
        public const int CKM_JUNIPER_WRAP                =    0x00001065;
        public const int CKM_FASTHASH                    =    0x00001070;
        /// <summary>
        /// Blowfish and Twofish constants have no properties and report as hex, such as
        /// Value=0x1091.
        /// </summary>
        public const int CKM_BLOWFISH_KEY_GEN          =      0x00001090;
        public const int CKM_BLOWFISH_CBC           =         0x00001091;
        public const int CKM_TWOFISH_KEY_GEN            =     0x00001092;
        public const int CKM_TWOFISH_CBC             =        0x00001093;

        /// <summary>
        /// The ENCRYPT_DATA constants are declared before the AES group even though their values
        /// are higher. None of them has a property, so type 0x1100 reports Value=0x1100.
        /// </summary>
        public const int CKM_DES_ECB_ENCRYPT_DATA        =    0x00001100;
        public const int CKM_DES_CBC_ENCRYPT_DATA        =    0x00001101;
        public const int CKM_DES3_ECB_ENCRYPT_DATA       =    0x00001102;
        public const int CKM_DES3_CBC_ENCRYPT_DATA       =    0x00001103;
        public const int CKM_AES_ECB_ENCRYPT_DATA        =    0x00001104;
        public const int CKM_AES_CBC_ENCRYPT_DATA        =    0x00001105;

        /// <summary>
        /// Every AES constant has a same-named property.
        /// </summary>
        public const int CKM_AES_KEY_GEN         =       0x00001080;
        public const int CKM_AES_ECB             =       0x00001081;
        public const int CKM_AES_CBC             =       0x00001082;
        public const int CKM_AES_MAC             =       0x00001083;
        public const int CKM_AES_MAC_GENERAL     =       0x00001084;
        public const int CKM_AES_CBC_PAD         =       0x00001085;

        /// <summary>
        /// All three parameter generation constants have properties.
        /// </summary>
        public const int CKM_DSA_PARAMETER_GEN   =       0x00002000;
        public const int CKM_DH_PKCS_PARAMETER_GEN =     0x00002001;
        public const int CKM_X9_42_DH_PARAMETER_GEN =    0x00002002;

        /// <summary>
        /// 0x80000000 does not fit in an int, so the literal is reinterpreted with unchecked and
        /// the stored value is int.MinValue. Because it has no property, MechanismName formats it
        /// as Value=0x80000000, since the X format prints the two's-complement bits of a negative
        /// int.
        /// </summary>
        public const int CKM_VENDOR_DEFINED      =       (unchecked((int)0x80000000));

		//	Mask generation function values from "cryptoki.h"

        public const int CKG_MGF1_SHA1                 =        0x00000001;
        /// <summary>
        /// These mask generation values reuse small numbers that CKM_ constants also use.
        /// MechanismName only considers names starting with CKM_, so an instance given
        /// CKG_MGF1_SHA1 as its type is reported as RSA_PKCS, whose value is also 1.
        /// </summary>
        public const int CKG_MGF1_SHA256               =        0x00000002;
        public const int CKG_MGF1_SHA384               =        0x00000003;
        public const int CKG_MGF1_SHA512               =        0x00000004;

        /// <summary>
        /// Stays 0 after the parameterless constructor, which assigns nothing, and 0 is itself a
        /// defined mechanism value.
        /// </summary>
        private int _MechanismType;
        /// <summary>
        /// Holds the caller's array reference, not a copy, so later changes to that array show
        /// through Parameter. Null means no parameter, which is what every static property
        /// supplies.
        /// </summary>
        private byte[] _Parameter;

		//	Constructors

		public Mechanism(int type, byte[] param)
		{
            // The type is not checked against the constants. Any int is accepted, and
            // MechanismName later shows an unknown one in hex.
            _MechanismType=type;
            _Parameter=param;
		}

        /// <summary>
        /// Leaves type 0 and parameter null. COM activation creates objects through a public
        /// parameterless constructor, and Set or the properties fill them in afterwards.
        /// </summary>
        public Mechanism()
        {
        }

		//	Properties

    	public static Mechanism SHA1 { get { return new Mechanism(CKM_SHA_1, null); } }
	    /// <summary>
	    /// Each getter builds a new instance on every call, so a caller can set Parameter on the
	    /// result without affecting later calls. The property name is also what MechanismName
	    /// searches for, so renaming one of these changes the name reported for its type.
	    /// </summary>
	    public static Mechanism SHA1_HMAC { get { return new Mechanism(CKM_SHA_1_HMAC,null); } }
	    public static Mechanism SHA1_HMAC_GENERAL { get { return new Mechanism(CKM_SHA_1_HMAC_GENERAL,null);} }
	    public static Mechanism SHA1_KEY_DERIVATION { get { return new Mechanism(CKM_SHA1_KEY_DERIVATION,null);} }
	    public static Mechanism SHA1_RSA_PKCS { get { return new Mechanism(CKM_SHA1_RSA_PKCS,null);} }
	    public static Mechanism RIPEMD128 { get { return new Mechanism(CKM_RIPEMD128,null);} }
	    public static Mechanism RIPEMD128_HMAC { get { return new Mechanism(CKM_RIPEMD128_HMAC, null);} }
	    public static Mechanism RIPEMD128_HMAC_GENERAL { get { return new Mechanism(CKM_RIPEMD128_HMAC_GENERAL, null);} }
	    public static Mechanism RIPEMD128_RSA_PKCS { get { return new Mechanism(CKM_RIPEMD128_RSA_PKCS,null);} }
	    public static Mechanism RIPEMD160 { get { return new Mechanism(CKM_RIPEMD160,null);} }
	    public static Mechanism RIPEMD160_HMAC { get { return new Mechanism(CKM_RIPEMD160_HMAC, null);} }
	    public static Mechanism RIPEMD160_HMAC_GENERAL { get { return new Mechanism(CKM_RIPEMD160_HMAC_GENERAL,null);} }
	    public static Mechanism RIPEMD160_RSA_PKCS { get { return new Mechanism(CKM_RIPEMD160_RSA_PKCS,null);} }
	    public static Mechanism MD2 { get { return new Mechanism(CKM_MD2,null);} }
	    public static Mechanism MD2_HMAC { get { return new Mechanism(CKM_MD2_HMAC,null);} }
	    public static Mechanism MD2_HMAC_GENERAL { get { return new Mechanism(CKM_MD2_HMAC_GENERAL, null);} }
	    public static Mechanism MD2_KEY_DERIVATION { get { return new Mechanism(CKM_MD2_KEY_DERIVATION, null);} }
	    public static Mechanism MD2_RSA_PKCS { get { return new Mechanism(CKM_MD2_RSA_PKCS, null);} }
	    public static Mechanism MD5 { get { return new Mechanism(CKM_MD5,null);} }
	    public static Mechanism MD5_HMAC { get { return new Mechanism(CKM_MD5_HMAC,null);} }
	    public static Mechanism MD5_HMAC_GENERAL { get { return new Mechanism(CKM_MD5_HMAC_GENERAL,null);} }
	    public static Mechanism MD5_KEY_DERIVATION { get { return new Mechanism(CKM_MD5_KEY_DERIVATION, null);} }
	    public static Mechanism MD5_RSA_PKCS { get { return new Mechanism(CKM_MD5_RSA_PKCS, null);} }
	    public static Mechanism DES_CBC { get { return new Mechanism(CKM_DES_CBC, null);} }
	    public static Mechanism DES_CBC_PAD { get { return new Mechanism(CKM_DES_CBC_PAD, null);} }
	    public static Mechanism DES_ECB { get { return new Mechanism(CKM_DES_ECB, null);} }
	    public static Mechanism DES_KEY_GEN { get { return new Mechanism(CKM_DES_KEY_GEN, null);} }
	    public static Mechanism DES_MAC { get { return new Mechanism(CKM_DES_MAC, null);} }
	    public static Mechanism DES_MAC_GENERAL { get { return new Mechanism(CKM_DES_MAC_GENERAL, null);} }
	    public static Mechanism CAST_CBC { get { return new Mechanism(CKM_CAST_CBC, null);} }
	    public static Mechanism CAST_CBC_PAD { get { return new Mechanism(CKM_CAST_CBC_PAD, null);} }
	    public static Mechanism CAST_ECB { get { return new Mechanism(CKM_CAST_ECB, null);} }
	    public static Mechanism CAST_KEY_GEN { get { return new Mechanism(CKM_CAST_KEY_GEN, null);} }
	    public static Mechanism CAST_MAC { get { return new Mechanism(CKM_CAST_MAC, null);} }
	    public static Mechanism CAST_MAC_GENERAL { get { return new Mechanism(CKM_CAST_MAC_GENERAL, null);} }
	    public static Mechanism DES3_CBC { get { return new Mechanism(CKM_DES3_CBC, null);} }
	    public static Mechanism DES3_CBC_PAD { get { return new Mechanism(CKM_DES3_CBC_PAD, null);} }
	    public static Mechanism DES3_ECB { get { return new Mechanism(CKM_DES3_ECB, null);} }
	    public static Mechanism DES3_KEY_GEN { get { return new Mechanism(CKM_DES3_KEY_GEN, null);} }
	    public static Mechanism DES3_MAC { get { return new Mechanism(CKM_DES3_MAC, null);} }
	    public static Mechanism DES3_MAC_GENERAL { get { return new Mechanism(CKM_DES3_MAC_GENERAL, null);} }
	    /// <summary>
	    /// A property need not use the constant of the same spelling, because MechanismName
	    /// compares the value the getter returns. CAST128_CBC is built from CKM_CAST5_CBC, yet it
	    /// still resolves for CKM_CAST128_CBC because both hold 0x322.
	    /// </summary>
	    public static Mechanism CAST128_CBC { get { return new Mechanism(CKM_CAST5_CBC, null);} }
	    public static Mechanism CAST128_CBC_PAD { get { return new Mechanism(CKM_CAST5_CBC_PAD, null);} }
	    public static Mechanism CAST128_ECB { get { return new Mechanism(CKM_CAST5_ECB, null);} }
	    public static Mechanism CAST128_KEY_GEN { get { return new Mechanism(CKM_CAST5_KEY_GEN, null);} }
	    public static Mechanism CAST128_MAC { get { return new Mechanism(CKM_CAST5_MAC, null);} }
	    public static Mechanism CAST128_MAC_GENERAL { get { return new Mechanism(CKM_CAST5_MAC_GENERAL, null);} }
	    public static Mechanism RC2_CBC { get { return new Mechanism(CKM_RC2_CBC, null);} }
	    public static Mechanism RC2_CBC_PAD { get { return new Mechanism(CKM_RC2_CBC_PAD, null);} }
	    public static Mechanism RC2_ECB { get { return new Mechanism(CKM_RC2_ECB, null);} }
	    public static Mechanism RC2_KEY_GEN { get { return new Mechanism(CKM_RC2_KEY_GEN, null);} }
	    public static Mechanism RC2_MAC { get { return new Mechanism(CKM_RC2_MAC, null);} }
	    public static Mechanism RC2_MAC_GENERAL { get { return new Mechanism(CKM_RC2_MAC_GENERAL, null);} }
	    public static Mechanism RC4 { get { return new Mechanism(CKM_RC4,null);} }
	    public static Mechanism RC4_KEY_GEN { get { return new Mechanism(CKM_RC4_KEY_GEN, null);} }
	    public static Mechanism RC5_CBC { get { return new Mechanism(CKM_RC5_CBC, null);} }
	    public static Mechanism RC5_CBC_PAD { get { return new Mechanism(CKM_RC5_CBC_PAD, null);} }
	    public static Mechanism RC5_ECB { get { return new Mechanism(CKM_RC5_ECB, null);} }
	    public static Mechanism RC5_KEY_GEN { get { return new Mechanism(CKM_RC5_KEY_GEN, null);} }
	    public static Mechanism RC5_MAC { get { return new Mechanism(CKM_RC5_MAC, null);} }
	    public static Mechanism RC5_MAC_GENERAL { get { return new Mechanism(CKM_RC5_MAC_GENERAL, null);} }
	    public static Mechanism IDEA_CBC { get { return new Mechanism(CKM_IDEA_CBC, null);} }
	    public static Mechanism IDEA_CBC_PAD { get { return new Mechanism(CKM_IDEA_CBC_PAD, null);} }
	    public static Mechanism IDEA_ECB { get { return new Mechanism(CKM_IDEA_ECB, null);} }
	    public static Mechanism IDEA_KEY_GEN { get { return new Mechanism(CKM_IDEA_KEY_GEN, null);} }
	    public static Mechanism IDEA_MAC { get { return new Mechanism(CKM_IDEA_MAC, null);} }
	    public static Mechanism IDEA_MAC_GENERAL { get { return new Mechanism(CKM_IDEA_MAC_GENERAL, null);} }
	    public static Mechanism CAST3_CBC { get { return new Mechanism(CKM_CAST3_CBC, null);} }
	    public static Mechanism CAST3_CBC_PAD { get { return new Mechanism(CKM_CAST3_CBC_PAD, null);} }
	    public static Mechanism CAST3_ECB { get { return new Mechanism(CKM_CAST3_ECB, null);} }
	    public static Mechanism CAST3_KEY_GEN { get { return new Mechanism(CKM_CAST3_KEY_GEN, null);} }
	    public static Mechanism CAST3_MAC { get { return new Mechanism(CKM_CAST3_MAC,null);} }
	    public static Mechanism CAST3_MAC_GENERAL { get { return new Mechanism(CKM_CAST3_MAC_GENERAL,null);} }
	    public static Mechanism CAST5_CBC { get { return new Mechanism(CKM_CAST5_CBC,null);} }
	    public static Mechanism CAST5_CBC_PAD { get { return new Mechanism(CKM_CAST5_CBC_PAD,null);} }
	    public static Mechanism CAST5_ECB { get { return new Mechanism(CKM_CAST5_ECB, null);} }
	    public static Mechanism CAST5_KEY_GEN { get { return new Mechanism(CKM_CAST5_KEY_GEN, null);} }
	    public static Mechanism CAST5_MAC { get { return new Mechanism(CKM_CAST5_MAC, null);} }
	    public static Mechanism CAST5_MAC_GENERAL { get { return new Mechanism(CKM_CAST5_MAC_GENERAL, null);} }
	    public static Mechanism CDMF_CBC { get { return new Mechanism(CKM_CDMF_CBC, null);} }
	    public static Mechanism CDMF_CBC_PAD { get { return new Mechanism(CKM_CDMF_CBC_PAD, null);} }
	    public static Mechanism CDMF_ECB { get { return new Mechanism(CKM_CDMF_ECB, null);} }
	    public static Mechanism CDMF_KEY_GEN { get { return new Mechanism(CKM_CDMF_KEY_GEN, null);} }
	    public static Mechanism CDMF_MAC { get { return new Mechanism(CKM_CDMF_MAC, null);} }
	    public static Mechanism CDMF_MAC_GENERAL { get { return new Mechanism(CKM_CDMF_MAC_GENERAL, null);} }
	    public static Mechanism RSA_9796 { get { return new Mechanism(CKM_RSA_9796, null);} }
	    public static Mechanism RSA_PKCS { get { return new Mechanism(CKM_RSA_PKCS, null);} }
	    public static Mechanism RSA_PKCS_KEY_PAIR_GEN { get { return new Mechanism(CKM_RSA_PKCS_KEY_PAIR_GEN, null);} }
	    public static Mechanism RSA_PKCS_OAEP { get { return new Mechanism(CKM_RSA_PKCS_OAEP, null);} }
	    public static Mechanism RSA_X_509 { get { return new Mechanism(CKM_RSA_X_509, null);} }
	    public static Mechanism SSL3_KEY_AND_MAC_DERIVE { get { return new Mechanism(CKM_SSL3_KEY_AND_MAC_DERIVE, null);} }
	    public static Mechanism SSL3_MASTER_KEY_DERIVE { get { return new Mechanism(CKM_SSL3_MASTER_KEY_DERIVE, null);} }
	    public static Mechanism SSL3_MD5_MAC { get { return new Mechanism(CKM_SSL3_MD5_MAC, null);} }
	    public static Mechanism SSL3_PRE_MASTER_KEY_GEN { get { return new Mechanism(CKM_SSL3_PRE_MASTER_KEY_GEN, null);} }
	    public static Mechanism SSL3_SHA1_MAC { get { return new Mechanism(CKM_SSL3_SHA1_MAC, null);} }
	    public static Mechanism DH_PKCS_DERIVE { get { return new Mechanism(CKM_DH_PKCS_DERIVE, null);} }
	    public static Mechanism DH_PKCS_KEY_PAIR_GEN { get { return new Mechanism(CKM_DH_PKCS_KEY_PAIR_GEN, null);} }
	    public static Mechanism DSA { get { return new Mechanism(CKM_DSA, null);} }
	    public static Mechanism DSA_KEY_PAIR_GEN { get { return new Mechanism(CKM_DSA_KEY_PAIR_GEN, null);} }
	    public static Mechanism DSA_SHA1 { get { return new Mechanism(CKM_DSA_SHA1, null);} }
	    public static Mechanism ECDSA { get { return new Mechanism(CKM_ECDSA, null);} }
	    public static Mechanism ECDSA_KEY_PAIR_GEN { get { return new Mechanism(CKM_ECDSA_KEY_PAIR_GEN, null);} }
	    public static Mechanism ECDSA_SHA1 { get { return new Mechanism(CKM_ECDSA_SHA1, null);} }
	    public static Mechanism EXTRACT_KEY_FROM_KEY { get { return new Mechanism(CKM_EXTRACT_KEY_FROM_KEY,null);} }
	    public static Mechanism FASTHASH { get { return new Mechanism(CKM_FASTHASH,null);} }
	    public static Mechanism FORTEZZA_TIMESTAMP { get { return new Mechanism(CKM_FORTEZZA_TIMESTAMP,null);} }
	    public static Mechanism GENERIC_SECRET_KEY_GEN { get { return new Mechanism(CKM_GENERIC_SECRET_KEY_GEN, null);} }
	    public static Mechanism BATON_CBC128 { get { return new Mechanism(CKM_BATON_CBC128, null);} }
	    public static Mechanism BATON_COUNTER { get { return new Mechanism(CKM_BATON_COUNTER, null);} }
	    public static Mechanism BATON_ECB128 { get { return new Mechanism(CKM_BATON_ECB128, null);} }
	    public static Mechanism BATON_KEY_GEN { get { return new Mechanism(CKM_BATON_KEY_GEN, null);} }
	    public static Mechanism BATON_SHUFFLE { get { return new Mechanism(CKM_BATON_SHUFFLE, null);} }
	    public static Mechanism BATON_WRAP { get { return new Mechanism(CKM_BATON_WRAP, null);} }
	    public static Mechanism JUNIPER_CBC128 { get { return new Mechanism(CKM_JUNIPER_CBC128, null);} }
	    public static Mechanism JUNIPER_COUNTER { get { return new Mechanism(CKM_JUNIPER_COUNTER,null);} }
	    public static Mechanism JUNIPER_ECB128 { get { return new Mechanism(CKM_JUNIPER_ECB128, null);} }
	    public static Mechanism JUNIPER_KEY_GEN { get { return new Mechanism(CKM_JUNIPER_KEY_GEN, null);} }
	    public static Mechanism JUNIPER_SHUFFLE { get { return new Mechanism(CKM_JUNIPER_SHUFFLE, null);} }
	    public static Mechanism JUNIPER_WRAP { get { return new Mechanism(CKM_JUNIPER_WRAP, null);} }
	    public static Mechanism KEA_KEY_DERIVE { get { return new Mechanism(CKM_KEA_KEY_DERIVE, null);} }
	    public static Mechanism KEA_KEY_PAIR_GEN { get { return new Mechanism(CKM_KEA_KEY_PAIR_GEN, null);} }
	    public static Mechanism KEY_WRAP_LYNKS { get { return new Mechanism(CKM_KEY_WRAP_LYNKS, null);} }
	    public static Mechanism KEY_WRAP_SET_OAEP { get { return new Mechanism(CKM_KEY_WRAP_SET_OAEP, null);} }
	    public static Mechanism PBA_SHA1_WITH_SHA1_HMAC { get { return new Mechanism(CKM_PBA_SHA1_WITH_SHA1_HMAC,null);} }
	    public static Mechanism XOR_BASE_AND_DATA { get { return new Mechanism(CKM_XOR_BASE_AND_DATA,null);} }
	    public static Mechanism CONCATENATE_BASE_AND_DATA { get { return new Mechanism(CKM_CONCATENATE_BASE_AND_DATA, null);} }
	    public static Mechanism CONCATENATE_BASE_AND_KEY { get { return new Mechanism(CKM_CONCATENATE_BASE_AND_KEY, null);} }
	    public static Mechanism CONCATENATE_DATA_AND_BASE { get { return new Mechanism(CKM_CONCATENATE_DATA_AND_BASE, null);} }
	    public static Mechanism CMS_SIG { get { return new Mechanism(CKM_CMS_SIG, null);} }
	    public static Mechanism AES_KEY_GEN { get { return new Mechanism(CKM_AES_KEY_GEN, null);} }
	    public static Mechanism AES_ECB { get { return new Mechanism(CKM_AES_ECB, null);} }
	    public static Mechanism AES_CBC { get { return new Mechanism(CKM_AES_CBC, null);} }
	    public static Mechanism AES_MAC { get { return new Mechanism(CKM_AES_MAC, null);} }
	    public static Mechanism AES_MAC_GENERAL { get { return new Mechanism(CKM_AES_MAC_GENERAL, null);} }
	    public static Mechanism AES_CBC_PAD { get { return new Mechanism(CKM_AES_CBC_PAD, null);} }
	    public static Mechanism DSA_PARAMETER_GEN { get { return new Mechanism(CKM_DSA_PARAMETER_GEN, null);} }
	    public static Mechanism DH_PKCS_PARAMETER_GEN { get { return new Mechanism(CKM_DH_PKCS_PARAMETER_GEN, null);} }
		/// <summary>
		/// A new property only takes part in MechanismName if some CKM_ constant's name, after
		/// dropping CKM_ and turning SHA_1 into SHA1, equals the property name. The getter must
		/// also return a Mechanism, because the result is cast to one.
		/// </summary>
		public static Mechanism X9_42_DH_PARAMETER_GEN { get { return new Mechanism(CKM_X9_42_DH_PARAMETER_GEN, null);} }

		//	Methods

        public void Set(int type, [MarshalAs(UnmanagedType.LPArray, SizeConst=0),In] byte[] param)
        {
            // Overwrites both fields together, with the same effect as the two-argument
            // constructor, and passing null clears the parameter. The MarshalAs and In attributes
            // only shape how the array arrives from COM or native callers; a managed caller's
            // array reference is stored as is.
            _MechanismType=type;
            _Parameter=param;
        }

        /// <summary>
        /// Writable with any int and no validation, and a change here changes what MechanismName
        /// reports.
        /// </summary>
        public int MechanismType { get { return _MechanismType; } set { _MechanismType=value; } }

		/// <summary>
		/// Returns the stored reference, so a caller who edits the returned array edits this
		/// instance's parameter.
		/// </summary>
		public byte[] Parameter { get { return _Parameter; } set { _Parameter=value; } }

		/// <summary>
		/// Read-only and recomputed on every access with no caching. Each access walks the public
		/// static members by reflection and calls the getter of every candidate with a matching
		/// property, allocating one instance per getter call until a match, so it costs far more
		/// than reading MechanismType.
		/// </summary>
		public string MechanismName
		{
			get
			{
				// GetType returns the run-time type, so for a subclass the search covers that
				// subclass's declared public static members. Without FlattenHierarchy, static
				// members inherited from Mechanism are not included.
				Type t=this.GetType();
				// These flags return both the const fields and the static properties. The prefix
				// test below keeps only CKM_ names, so the properties themselves and the CKG_
				// constants are never candidates.
				System.Reflection.MemberInfo[] m=t.GetMembers(System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.Public);
				foreach(System.Reflection.MemberInfo mi in m)
				{
					if(mi.Name.StartsWith("CKM_"))
					{
						// Example: CKM_SHA_1_HMAC becomes SHA_1_HMAC and then SHA1_HMAC. Replace
						// changes every occurrence of SHA_1 in the name, not only one at the
						// start.
						string memberName=mi.Name.Replace("CKM_", string.Empty).Replace("SHA_1", "SHA1");
						// Constants with no same-named property, such as CKM_SHA256 or
						// CKM_TLS_PRF, are skipped here instead of reaching InvokeMember, which
						// throws for a member that does not exist.
						if (t.GetProperty(memberName, System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.Public)==null)
							continue;
						// InvokeMember with GetProperty and a null target calls the static getter.
						// The result is cast to Mechanism, so a matching property of another type
						// would throw InvalidCastException here.
						Mechanism member=(Mechanism)t.InvokeMember(memberName, System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.GetProperty, null, null, null);
						// Only the type is compared and Parameter is ignored, so an RSA_PKCS_OAEP
						// instance with any parameter is still named RSA_PKCS_OAEP.
						if (this._MechanismType==member.MechanismType)
						{
							// The first match wins. For aliases such as CKM_CAST5_ECB and
							// CKM_CAST128_ECB, which one is returned depends on the order
							// GetMembers yields, and the runtime does not guarantee that order.
							// Code that needs to tell mechanisms apart should compare
							// MechanismType rather than this name.
							return memberName;
						}
					}
				}
				// Reached when no named property matches. X prints uppercase hex without leading
				// zeros: type 0x250 gives Value=0x250, and 0x3b0 gives Value=0x3B0.
				return "Value=0x" + String.Format("{0:X}",_MechanismType);
			}
		}

	}
}
