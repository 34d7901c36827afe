/*
 * Copies a native note's five UTF-8 string fields into managed strings and keeps the native
 * pointer beside them. Parse is the single path the constructor uses. It clears every field first,
 * then converts each non-zero pointer, so a missing field reads as an empty string rather than
 * null. op_Equality compares all five strings. When the subjects match but something else differs,
 * it logs both notes through Print before reporting false.
 */
using System;

namespace DeviceService
{
    /// <summary>
    /// Managed copy of a native note; data keeps the source pointer, which must stay valid while
    /// used.
    /// </summary>
    public class Note
    {
        unsafe public ZpNote* data;
        public string subject = "";     //!< 备忘录信息：标头
        public string content = "";     //!< 备忘录信息：内容
        public string createdTime = "";     //!< 备忘录信息：创建日期
        public string modifiedTime = "";    //!< 备忘录信息：修改日期
        public string type = "";     //!< 备忘录信息：类型

        //! 通过传入的设备备忘录信息创建保存实体类。
        /*!
            通过传入的设备备忘录信息创建保存实体类。

            \param param 设备备忘录信息。
        */
        public unsafe Note(ZpNote* param)
        {
            // Field initialisers already set every string to empty, and Parse clears them again
            // before filling them.
            this.Parse(param);
        }

        //! 清空设置的备忘录实体类值
        /*!
            清空设置的备忘录实体类值
        */
        public void Clear()
        {
            subject = "";
            content = "";
            createdTime = "";
            modifiedTime = "";
            type = "";
        }

        //! 打印备忘录信息
        /*!
            打印备忘录信息
        */
        public void Print()
        {
            // Fields are logged one per line without labels, so empty fields show up as blank
            // entries between the markers.
            Logger.GetInstance().logMessage("================");
            Logger.GetInstance().logMessage("Notes");
            Logger.GetInstance().logMessage(this.subject);
            Logger.GetInstance().logMessage(this.content);
            Logger.GetInstance().logMessage(this.createdTime);
            Logger.GetInstance().logMessage(this.modifiedTime);
            Logger.GetInstance().logMessage(this.type);
            Logger.GetInstance().logMessage("Notes Ends!");
            Logger.GetInstance().logMessage("================");
        }

        //! 重载Equals方法
        /*!
            重载Equals方法
		*/
        [System.Runtime.CompilerServices.SpecialName]
        public bool op_Equality(Note param)
        {
            // param is dereferenced directly, so it must not be null; string == here is an ordinal
            // comparison of all five fields.
            if (param.subject == this.subject
                && param.content == this.content
                && param.createdTime == this.createdTime
                && param.modifiedTime == this.modifiedTime
                && param.type == this.type)
            {
                return true;
            }
            else
            {
                // For example, equal subjects with differing modifiedTime values log both notes;
                // false is returned either way.
                if (param.subject == subject)
                {
                    Print();
                    param.Print();
                }
                return false;
            }
        }

        //! 通过传入的设备备忘录信息创建保存实体类。
        /*!
            通过传入的设备备忘录信息创建保存实体类。

            \param param 设备备忘录信息。
        */
        unsafe public bool Parse(ZpNote* param)
        {
            // 清空数据
            this.Clear();

            //subject
            if (param->m_subject == 0)
            {
                // A zero pointer means the native record has no subject, so no conversion call is
                // made.
                subject = "";
            }
            else
            {
                subject = Module1.FromUtf8ToString(param->m_subject);
            }

            // content
            if (param->m_content == 0)
            {
                content = "";
            }
            else
            {
                content = Module1.FromUtf8ToString(param->m_content);
            }

            // createdTime
            if (param->m_createdTime == 0)
            {
                createdTime = "";
            }
            else
            {
                createdTime = Module1.FromUtf8ToString(param->m_createdTime);
            }



            // modifiedTime
            if (param->m_modifiedTime == 0)
            {
                modifiedTime = "";
            }
            else
            {
                modifiedTime = Module1.FromUtf8ToString(param->m_modifiedTime);
            }

            // type
            if (param->m_type == 0)
            {
                type = "";
            }
            else
            {
                type = Module1.FromUtf8ToString(param->m_type);
            }

            // 数据绑定
            data = param;
            // Every path reaches this return, so callers cannot use the result to detect an
            // incomplete record.
            return true;
        }


    }
}
