/*
 * Only two public byte-array fields and no logic; either stays null until assigned.
 */
namespace GameNow
{
    // user.xml に保存する暗号化済みアクセストークン(a)とシークレット(b)
    public class C
    {
        public byte[] a;
        public byte[] b;
    }
}
