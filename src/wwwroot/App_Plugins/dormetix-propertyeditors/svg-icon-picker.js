import { LitElement, html } from '@umbraco-cms/backoffice/external/lit';
import { UmbElementMixin } from '@umbraco-cms/backoffice/element-api';
import { UmbChangeEvent } from '@umbraco-cms/backoffice/event';
import { umbHttpClient } from '@umbraco-cms/backoffice/http-client';
import { tryExecute } from '@umbraco-cms/backoffice/resources';

/** Lists the icons of the data type's media folder and stores the picked icon's media id. */
export class DormeTixSvgIconPickerElement extends UmbElementMixin(LitElement) {
    static properties = { value: { type: String }, config: { attribute: false }, icons: { state: true } };

    get mediaKey() {
        return this.config?.getValueByAlias('mediaFolder')?.[0]?.mediaKey;
    }

    async updated(changed) {
        if (changed.has('config') && this.mediaKey) {
            const { data } = await tryExecute(this, umbHttpClient.get({
                url: `/umbraco/management/api/v1/dormetix/property-editors/svg-icon-picker/icons/${this.mediaKey}`,
                security: [{ scheme: 'bearer', type: 'http' }],
            }));
            this.icons = data ?? [];
        }
    }

    #pick(value) {
        this.value = value;
        this.dispatchEvent(new UmbChangeEvent());
    }

    render() {
        if (!this.mediaKey) {
            return html`<p>No media folder is set for this icon picker: choose one in the data type's settings.</p>`;
        }
        return html`
            <div style="display: flex; flex-wrap: wrap; gap: 6px">
                ${(this.icons ?? []).map((icon) => html`
                    <uui-button label=${icon.name} title=${icon.name} look=${String(icon.id) === this.value ? 'primary' : 'outline'} @click=${() => this.#pick(String(icon.id))}>
                        <img src=${icon.file} alt=${icon.name} width="32" height="32" /><br />${icon.name}
                    </uui-button>`)}
            </div>
            ${this.value ? html`<uui-button label="Clear" look="secondary" @click=${() => this.#pick(undefined)}>Clear</uui-button>` : ''}
        `;
    }
}

customElements.define('dormetix-svg-icon-picker', DormeTixSvgIconPickerElement);
